/*
 * Holds a named mark configuration that saves itself as an XML file in the repository's
 * configuration folder. It also holds, for each roof beam type, the mark parameters to apply to a
 * beam family instance of that type. RoofBeamMarkParametersWithFramingLayer adds the beam type key
 * and a caption built from it.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using EltaTo.ElementUtils;
using EltaTo.Repository.Configuration;
using EltaTo.Repository.Configuration.Interfaces;
using EltaTo.Utilities.AppDomainUtils;
using GongSolutions.Wpf.DragDrop.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
    public class HipValleyMarkConfiguration : IXmlConfiguration, IXmlConfigurationWithPersistance<HipValleyMarkConfiguration>
    {
        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

        public bool IsPedefinedConfig { get; set; }

        public HipValleyMarkParameters Marks { get; set; }

        /// <summary>
        /// Creates the folder if it is missing. The file is named after name when that is not
        /// blank, and after ConfigurationName otherwise; for example, name "" with
        /// ConfigurationName "Default" writes Default.xml. It returns true whenever it returns, and
        /// I/O errors are not caught.
        /// </summary>
        public bool Persist(string name = "")
        {
            var marksDir = HipValleyMarkRepository.GetPathToConfigs();

            if (!Directory.Exists(marksDir))
            {
                Directory.CreateDirectory(marksDir);
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(marksDir, ConfigurationName + ".xml"));
            }
            else
            {
                ApplicationData.SerializeXmlWithPath(this, Path.Combine(marksDir, name + ".xml"));
            }
            return true;
        }
    }

    public class HipValleyMarkParameters
    {
        /// <summary>
        /// Defines the parameters that will be set to a RoofBeam members, based on beam type
        /// </summary>
        public List<RoofBeamMarkParametersWithFramingLayer> MemberMarkParameters { get; set; } = 
            new List<RoofBeamMarkParametersWithFramingLayer>();

        /// <summary>
        /// Uses the first entry whose RoofBeam equals the given type. A null instance, a null list,
        /// or no matching entry sets nothing.
        /// </summary>
        public void Apply(Autodesk.Revit.DB.FamilyInstance beamInstance, RoofBeamType roofBeamType)
        {
            if (beamInstance != null)
            {
                RoofBeamMarkParametersWithFramingLayer parametersWithFramingLayer =
                    MemberMarkParameters?.Find(x => x.RoofBeam == roofBeamType);
                parametersWithFramingLayer?.Apply(beamInstance, true);
            }
        }
    }
    
    public class RoofBeamMarkParametersWithFramingLayer : MarkParametersWithFramingLayer
    {
        public RoofBeamType RoofBeam { get; set; }
        
        /// <summary>
        /// Computed from RoofBeam on each read, so it is not written to the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string DisplayName => RoofBeam.GetCaption();
        
    }
}
