using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.RafterBeamTypes
{
    /// <summary>
    /// Maps the project's display unit to the set of rafter family names. Imperial names start with
    /// "I_Rafter_" and every other unit gets the "M_Rafter_" names.
    /// </summary>
    public class RafterTypesFamilyNamesProvider : IValueProvider<DisplayUnit, RafterTypesFamilyNames>
    {
        public RafterTypesFamilyNames Provide(DisplayUnit du)
        {
            var alwd = new RafterTypesFamilyNames();

            // Only IMPERIAL gets the inch families. Any other DisplayUnit value falls through to
            // the metric set.
            if (du == DisplayUnit.IMPERIAL) //unitInch
            {
                alwd.FAMILY_COMMON_BEAM = "I_Rafter_Common Beam";
                alwd.FAMILY_ROOF_BEAM = "I_Rafter_Roof Beam";
                alwd.FAMILY_COMMON_RAFTER = "I_Rafter_Common Rafter";
                alwd.FAMILY_HIP_BEAM = "I_Rafter_Hip Rafter";
                alwd.FAMILY_VALLEY_BEAM = "I_Rafter_Valley Rafter";
                alwd.FAMILY_RIDGE_BEAM = "I_Rafter_Ridge Beam";
                alwd.FAMILY_GIRDER_BEAM = "I_Rafter_Girder Beam";
                alwd.FAMILY_COLLAR_BEAM = "I_Rafter_Collar Beam";
                alwd.FAMILY_COLLAR_DOUBLE_BEAM = "I_Rafter_Collar Double Beam";
                alwd.FAMILY_BATTEN_BEAM = "I_Rafter_Batten Beam";
                alwd.FAMILY_SLEEPER = "I_Rafter_Sleeper";
                // Each imperial name must keep the same suffix as its metric counterpart below, so
                // that only the prefix differs between unit systems.
                alwd.FAMILY_TRIMMER = "I_Rafter_Trimmer";                
                alwd.FAMILY_DORMER_FRAME_FRONT_DOUBLE = "I_Rafter_Dormer Front Double Pitch Frame";
                alwd.FAMILY_DORMER_FRAME_SIDE_MONO = "I_Rafter_Dormer Side Mono Pitch Frame";
                alwd.FAMILY_DORMER_FRAME_SIDE_DOUBLE = "I_Rafter_Dormer Side Double Pitch Frame";
                alwd.FAMILY_FRAMING_SORT_TAG = "I_Rafter_Framing Member Sort Mark Tag";
            }
            else//Metric
            {
                alwd.FAMILY_COMMON_BEAM = "M_Rafter_Common Beam";
                alwd.FAMILY_ROOF_BEAM = "M_Rafter_Roof Beam";
                alwd.FAMILY_COMMON_RAFTER = "M_Rafter_Common Rafter";
                alwd.FAMILY_HIP_BEAM = "M_Rafter_Hip Rafter";
                alwd.FAMILY_VALLEY_BEAM = "M_Rafter_Valley Rafter";
                alwd.FAMILY_RIDGE_BEAM = "M_Rafter_Ridge Beam";
                alwd.FAMILY_GIRDER_BEAM = "M_Rafter_Girder Beam";
                alwd.FAMILY_COLLAR_BEAM = "M_Rafter_Collar Beam";
                alwd.FAMILY_COLLAR_DOUBLE_BEAM = "M_Rafter_Collar Double Beam";
                alwd.FAMILY_BATTEN_BEAM = "M_Rafter_Batten Beam";
                alwd.FAMILY_SLEEPER = "M_Rafter_Sleeper";
                alwd.FAMILY_TRIMMER = "M_Rafter_Trimmer";
                alwd.FAMILY_DORMER_FRAME_FRONT_DOUBLE = "M_Rafter_Dormer Front Double Pitch Frame";
                alwd.FAMILY_DORMER_FRAME_SIDE_MONO = "M_Rafter_Dormer Side Mono Pitch Frame";
                alwd.FAMILY_DORMER_FRAME_SIDE_DOUBLE = "M_Rafter_Dormer Side Double Pitch Frame";
                alwd.FAMILY_FRAMING_SORT_TAG = "M_Rafter_Framing Member Sort Mark Tag";
            }

            // A new object is built on every call, so callers may change it without affecting one
            // another.
            return alwd;
        }
    }
}
