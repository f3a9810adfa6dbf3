/*
 * Checks and binds the types used by a detail configuration against the current project, and
 * rebuilds a configuration from a frame. IsAllTypesValid first clears earlier missing-type log
 * entries for the configuration GUID. It then runs type lookup for wood, steel and undefined
 * material, logs each of the three vertical-holes groups whose type is not found, and returns true
 * only when all three are found. Additional details take part in the lookup but not in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using Autodesk.Revit.DB.Structure;
using EltaTo.Repository.Common;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationUtils
    {
        public static bool IsAllTypesValid(this FrameDetailsConfiguration configuration, BeamTypesCahce beamCache)
        {
            try
            {
                // Clearing first means repeated validations of one configuration leave only the
                // latest findings for its GUID.
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == configuration.GUID);
            }
            catch
            {
                //ignored
            }
            
            // Three passes, one per material type, each applied to all four groups.
            FindAndSetType(configuration, beamCache, StructuralMaterialType.Wood);
            FindAndSetType(configuration, beamCache, StructuralMaterialType.Steel);
            FindAndSetType(configuration, beamCache, StructuralMaterialType.Undefined);

            // Only these three groups decide validity, and AdditionalDetails is not included.
            var commonTypeInfoBases = new List<CommonTypeInfoBase>
            {
                configuration.DetailsOnPlates,
                configuration.DetailsOnStud,
                configuration.HolesOnPlates
            };



            foreach (var commonTypeInfo in commonTypeInfoBases)
            {
                if (!commonTypeInfo.IsTypeFoundInCurrentProject)
                {
                    Log(commonTypeInfo, configuration.GUID);
                }
            }
            
            // Example: stud details found but plate details and plate holes missing logs two
            // entries and returns false.
            return commonTypeInfoBases.All(x => x.IsTypeFoundInCurrentProject);
        }


        private static void FindAndSetType(FrameDetailsConfiguration configuration, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            if (configuration != null)
            {
                // Each call builds a fresh TypesChecker with an empty types filter, so no checker
                // state carries over between material passes.
                var typesChecker = new TypesChecker(DefaultFrameInfoWPF.GetEmptyTypesFilter());
                typesChecker.FindAndSetType(configuration.DetailsOnPlates, beamCache, materialType);
                typesChecker.FindAndSetType(configuration.DetailsOnStud, beamCache, materialType);
                typesChecker.FindAndSetType(configuration.HolesOnPlates, beamCache, materialType);
                typesChecker.FindAndSetType(configuration.AdditionalDetails, beamCache, materialType);
            }
        }

        private static void Log(CommonTypeInfoBase commonTypeInfo, string configurationGuid)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    
                    // Message reads as the quoted "Family: Type" followed by the localized text,
                    // with the English fallback given here.
                    var s = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName +
                            "' " + Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");

                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, configurationGuid, s);
                }
            }
            catch
            {
                //ignored
            }
        }
        
        
        
        /// <summary>
        /// When the frame's stored identity has a name, its name, GUID and update flag are reused.
        /// Otherwise the name comes from the frame's initial configuration, the GUID is new and the
        /// update flag stays false. The three groups are then taken from the frame's managers.
        /// </summary>
        internal static FrameDetailsConfiguration GetDetailsConfigurationFromFrameConfiguration(
            TotalFrame frame)
        {
            var details = new FrameDetailsConfiguration();

            if (!string.IsNullOrWhiteSpace(frame.FrameDetailsId.ConfigurationName))
            {
                details.ConfigurationName = frame.FrameDetailsId.ConfigurationName;
                details.GUID = frame.FrameDetailsId.GUID;
                details.UpdateDetailsWithFrameUpdate = frame.FrameDetailsId.UpdateDetailsWithFrameUpdate;
            }
            else
            {
                details.ConfigurationName = frame.CommonWallFrameInfo.InitialConfigurationName;
                details.GUID = System.Guid.NewGuid().ToString();
            }
            details.DetailsOnPlates = frame.DetailsOnHorizontalManager.VertHoleSettings;
            details.DetailsOnStud = frame.DetailsOnStudsJoistsManager.VertHoleSettings;
            details.HolesOnPlates = frame.VerticalHoleManager.VertHoleSettings;

            try
            {
                // If reading the settings throws, AdditionalDetails stays null, and the getter
                // later creates one seeded from DetailsOnStud.
                details.AdditionalDetails = frame.AdditionalDetailsManager.Settings;
            }
            catch
            {
                //ignored
            }

            return details;
        }
        
        
        
    }
}
