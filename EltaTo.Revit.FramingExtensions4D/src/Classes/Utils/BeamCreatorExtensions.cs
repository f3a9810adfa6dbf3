using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class BeamCreatorExtensions
    {
        /// <summary>
        /// BeamCreator.SetCenterAndOtherCommonParameters called on the member.
        /// </summary>
        public static void SetCenterAndOtherCommonParameters(this FamilyInstance beam, TotalFrame.CreateBeamSettings settings, bool? disallowJoins = null,
            XYZ facingDirection = null)
        {
            BeamCreator.SetCenterAndOtherCommonParameters(beam, settings, disallowJoins, facingDirection);
        }

        /// <summary>
        /// BeamCreator.IsPlateForFormulas called on the member.
        /// </summary>
        public static bool IsPlateForFormulas(this Element beam)
        {
            return BeamCreator.IsPlateForFormulas(beam);
        }

        /// <summary>
        /// BeamCreator.GetSlope of the vector for the member: none when the member is turned by the
        /// slope.
        /// </summary>
        public static double GetSlope(this FamilyInstance beam, XYZ vector, FrameVectorBase fv)
        {
            return BeamCreator.GetSlope(vector, fv,
                beam != null && beam.GetParameterValueInstaceOrTypeBooleanNotNulable(GLOBAL_PARAMETERS.ROTATED_BY_SLOPE));
        }
    }
}
