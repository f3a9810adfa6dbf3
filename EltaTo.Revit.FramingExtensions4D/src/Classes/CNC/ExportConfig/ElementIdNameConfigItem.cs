/*
 * One row of the ID name table: a host layer type paired with the ID name type chosen for it, plus
 * a display caption.
 */
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class ElementIdNameConfigItem
{
    private HostNamingLayerType _hostLayerType;
    public HostNamingLayerType HostLayerType
    {
        get => _hostLayerType;
        set => _hostLayerType = value;
    }

    /// <summary>
    /// Parameterless constructor for XmlSerializer, which needs one to create items while loading.
    /// </summary>
    public ElementIdNameConfigItem(){}

    public ElementIdNameType NameType { get; set; }

    /// <summary>
    /// Computed from HostLayerType each time it is read and not saved.
    /// </summary>
    [XmlIgnore] public string LayerTypeCaption => HostLayerType.GetCaption();

    public ElementIdNameConfigItem(HostNamingLayerType hostLayerType, ElementIdNameType nameType)
    {
        this._hostLayerType = hostLayerType;
        NameType = nameType;
    }
}
