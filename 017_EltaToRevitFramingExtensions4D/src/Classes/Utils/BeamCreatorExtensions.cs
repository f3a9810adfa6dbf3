using Autodesk.Revit.DB;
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
    }
}
