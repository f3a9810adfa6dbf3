using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;

/// <summary>
/// The workshop drawing configuration kept on an assembly: the configuration of its views and the
/// dimensioning configurations they use. Kept as the original the assembly was made with, or as
/// the assembly's own (instance) configuration, which then takes the place of the saved one.
/// </summary>
public class AssemblyViewInstanceConfig
{
    public bool IsInstanceConfiguration { get; set; }

    public DefaultWorkShopmanager Configuration { get; set; }

    public List<SmartAssembliesSettingsVM> DimensionConfigurations { get; set; } = new List<SmartAssembliesSettingsVM>();

    /// <summary>
    /// The assembly the configuration is kept on; not saved.
    /// </summary>
    [XmlIgnore]
    public Element Element { get; set; }
}
