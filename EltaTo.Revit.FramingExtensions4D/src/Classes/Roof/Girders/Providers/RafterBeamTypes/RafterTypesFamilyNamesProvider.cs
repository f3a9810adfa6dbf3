/*
 * Maps a Revit display unit to a RafterTypesFamilyNames set holding sixteen family names for
 * rafter framing. These cover beams, rafters, collars, battens, sleepers, trimmers, dormer frames
 * and the sort mark tag. DisplayUnit.IMPERIAL gets names prefixed "I_Rafter_". Every other value
 * gets the "M_Rafter_" names, so the else branch acts as the default. Both branches assign the
 * same sixteen fields, so callers get a full set whichever unit they pass, and each call returns a
 * fresh instance.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes
{
    public class RafterTypesFamilyNamesProvider : IValueProvider<DisplayUnit, RafterTypesFamilyNames>
    {
        public RafterTypesFamilyNames Provide(DisplayUnit du)
        {
            var familyNames = new RafterTypesFamilyNames();

            if (du == DisplayUnit.IMPERIAL) //unitInch
            {
                familyNames.FAMILY_COMMON_BEAM = "I_Rafter_Common Beam";
                familyNames.FAMILY_ROOF_BEAM = "I_Rafter_Roof Beam";
                familyNames.FAMILY_COMMON_RAFTER = "I_Rafter_Common Rafter";
                // FAMILY_HIP_BEAM and FAMILY_VALLEY_BEAM hold family names ending in "Hip Rafter"
                // and "Valley Rafter", so a field's name and its value's wording differ here.
                familyNames.FAMILY_HIP_BEAM = "I_Rafter_Hip Rafter";
                familyNames.FAMILY_VALLEY_BEAM = "I_Rafter_Valley Rafter";
                familyNames.FAMILY_RIDGE_BEAM = "I_Rafter_Ridge Beam";
                familyNames.FAMILY_GIRDER_BEAM = "I_Rafter_Girder Beam";
                familyNames.FAMILY_COLLAR_BEAM = "I_Rafter_Collar Beam";
                familyNames.FAMILY_COLLAR_DOUBLE_BEAM = "I_Rafter_Collar Double Beam";
                familyNames.FAMILY_BATTEN_BEAM = "I_Rafter_Batten Beam";
                familyNames.FAMILY_SLEEPER = "I_Rafter_Sleeper";
                familyNames.FAMILY_TRIMMER = "I_Rafter_Trimmer";                
                familyNames.FAMILY_DORMER_FRAME_FRONT_DOUBLE = "I_Rafter_Dormer Front Double Pitch Frame";
                familyNames.FAMILY_DORMER_FRAME_SIDE_MONO = "I_Rafter_Dormer Side Mono Pitch Frame";
                familyNames.FAMILY_DORMER_FRAME_SIDE_DOUBLE = "I_Rafter_Dormer Side Double Pitch Frame";
                familyNames.FAMILY_FRAMING_SORT_TAG = "I_Rafter_Framing Member Sort Mark Tag";
            }
            else//Metric
            {
                familyNames.FAMILY_COMMON_BEAM = "M_Rafter_Common Beam";
                familyNames.FAMILY_ROOF_BEAM = "M_Rafter_Roof Beam";
                familyNames.FAMILY_COMMON_RAFTER = "M_Rafter_Common Rafter";
                familyNames.FAMILY_HIP_BEAM = "M_Rafter_Hip Rafter";
                familyNames.FAMILY_VALLEY_BEAM = "M_Rafter_Valley Rafter";
                familyNames.FAMILY_RIDGE_BEAM = "M_Rafter_Ridge Beam";
                familyNames.FAMILY_GIRDER_BEAM = "M_Rafter_Girder Beam";
                familyNames.FAMILY_COLLAR_BEAM = "M_Rafter_Collar Beam";
                familyNames.FAMILY_COLLAR_DOUBLE_BEAM = "M_Rafter_Collar Double Beam";
                familyNames.FAMILY_BATTEN_BEAM = "M_Rafter_Batten Beam";
                familyNames.FAMILY_SLEEPER = "M_Rafter_Sleeper";
                familyNames.FAMILY_TRIMMER = "M_Rafter_Trimmer";
                familyNames.FAMILY_DORMER_FRAME_FRONT_DOUBLE = "M_Rafter_Dormer Front Double Pitch Frame";
                familyNames.FAMILY_DORMER_FRAME_SIDE_MONO = "M_Rafter_Dormer Side Mono Pitch Frame";
                familyNames.FAMILY_DORMER_FRAME_SIDE_DOUBLE = "M_Rafter_Dormer Side Double Pitch Frame";
                familyNames.FAMILY_FRAMING_SORT_TAG = "M_Rafter_Framing Member Sort Mark Tag";
            }

            // The returned names differ only by the I_ or M_ prefix. For example, the girder
            // family is "I_Rafter_Girder Beam" for IMPERIAL and "M_Rafter_Girder Beam" otherwise.
            return familyNames;
        }
    }
}
