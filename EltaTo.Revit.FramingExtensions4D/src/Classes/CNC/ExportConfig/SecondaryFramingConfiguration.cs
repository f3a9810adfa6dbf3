/*
 * Holds the list of secondary frame configurations and never hands it out as null: a null list is
 * rebuilt holding one default entry.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.Common.DTO;
using EltaTo.Revit.FramingExtensions4D.Configs;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Revit.UnitUtilities;
namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class SecondaryFramingConfiguration: UiGroupCaption
{
    public List<SecondaryFrameConfiguration> Configurations
    {
        get {
			if (_configs == null)
            {
				_configs = new List<SecondaryFrameConfiguration>();
				_configs.Add(SecondaryFrameConfiguration.InitNew());
			}
			return _configs;
		}
        set => _configs = value;
    }
	private List<SecondaryFrameConfiguration> _configs = new();
    
    /// <summary>
    /// The collection initializer adds to the list returned by the getter. Because the field starts
    /// as an empty list, the result holds exactly one default configuration.
    /// </summary>
    public static SecondaryFramingConfiguration InitNew()
    {
        return new SecondaryFramingConfiguration()
        {
            Configurations = { SecondaryFrameConfiguration.InitNew() }
        };
    }
}
