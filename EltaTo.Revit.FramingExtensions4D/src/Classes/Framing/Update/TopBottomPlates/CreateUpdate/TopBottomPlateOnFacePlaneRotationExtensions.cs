/*
 * Turns a TopBottomPlateOnFacePlaneRotation value into two yes/no answers, one for top plates and
 * one for bottom plates; TopAndBottomPlates is the only value that gives true to both.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class TopBottomPlateOnFacePlaneRotationExtensions
    {
        public static bool AllowTopPlate(this TopBottomPlateOnFacePlaneRotation rotation)
        {
            // BottomPlate and every other value apart from these two give false here.
            return rotation == TopBottomPlateOnFacePlaneRotation.TopPlate || rotation == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlates;
        }

        public static bool AllowBottomPlate(this TopBottomPlateOnFacePlaneRotation rotation)
        {
            return rotation == TopBottomPlateOnFacePlaneRotation.BottomPlate || rotation == TopBottomPlateOnFacePlaneRotation.TopAndBottomPlates;
        }
    }
}
