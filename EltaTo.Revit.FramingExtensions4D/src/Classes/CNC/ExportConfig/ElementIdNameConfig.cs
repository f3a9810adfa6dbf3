/*
 * Holds, for each host layer type, which kind of ID or name is used for its elements, with a
 * default table and a lookup that falls back to None.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class ElementIdNameConfig: UiGroupCaption
{
    /// <summary>
    /// Created up front because InitNew's collection initializer adds to the existing list rather
    /// than assigning a new one.
    /// </summary>
    private List<ElementIdNameConfigItem> _configItems = new();

    public List<ElementIdNameConfigItem> ConfigItems
    {
        get => _configItems;
        set => _configItems = value;
    }

    /// <summary>
    /// Seven defaults: main and secondary frame use CNCMark; both nailers, sheathing and siding use
    /// FMSortMark; membrane uses MaterialName. VerticalSiding, HorizontalSiding, NailersMarking and
    /// Panel have no entry, so GetIdNameType returns None for them.
    /// </summary>
    public static ElementIdNameConfig InitNew()
    {
        return new ElementIdNameConfig()
        {
            ConfigItems =
            {
                new ElementIdNameConfigItem(HostNamingLayerType.MainFrame, ElementIdNameType.CNCMark),
                new ElementIdNameConfigItem(HostNamingLayerType.SecondaryFrame, ElementIdNameType.CNCMark),
                new ElementIdNameConfigItem(HostNamingLayerType.VerticalNailer, ElementIdNameType.FMSortMark),
                new ElementIdNameConfigItem(HostNamingLayerType.HorizontalNailer, ElementIdNameType.FMSortMark),
                new ElementIdNameConfigItem(HostNamingLayerType.Sheeting, ElementIdNameType.FMSortMark),
                new ElementIdNameConfigItem(HostNamingLayerType.Siding, ElementIdNameType.FMSortMark),
                new ElementIdNameConfigItem(HostNamingLayerType.Membrane, ElementIdNameType.MaterialName),
            }
        };
    }

    /// <summary>
    /// Returns the NameType of the first item for that layer. Returns None when there is no such
    /// item or the lookup throws, for example when ConfigItems is null.
    /// </summary>
    public ElementIdNameType GetIdNameType(HostNamingLayerType hostLayerType)
    {
        try
        {
            var idNameConfigItem = this.ConfigItems.Find(x => x.HostLayerType == hostLayerType);
            if (idNameConfigItem != null)
                return idNameConfigItem.NameType;
        }
        catch
        {
            //ignored
        }

        return ElementIdNameType.None;
    }

    /// <summary>
    /// Fixed BlueTheme header color for the tab; get-only and not saved.
    /// </summary>
    [XmlIgnore]
    public CustomTabControlHeaderColor CustomTabBoxHeaderColor
    {
        get;
    } = CustomTabControlHeaderColor.BlueTheme;
}
