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
        /// BeamCreator.SetStartData called on the member.
        /// </summary>
        public static void SetStartData(this FamilyInstance beam, FamilyInstance connected, bool setB, bool isTConnection, bool isButtConnection,
            bool useCutOffset, bool isAnalytical, bool setFlange = false)
        {
            BeamCreator.SetStartData(beam, connected, setB, isTConnection, isButtConnection, useCutOffset, isAnalytical, setFlange);
        }

        /// <summary>
        /// BeamCreator.SetEndData called on the member.
        /// </summary>
        public static void SetEndData(this FamilyInstance beam, FamilyInstance connected, bool setB, bool isTConnection, bool isButtConnection,
            bool useCutOffset, bool isAnalytical, bool setFlange = false)
        {
            BeamCreator.SetEndData(beam, connected, setB, isTConnection, isButtConnection, useCutOffset, isAnalytical, setFlange);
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
