using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Utils
{
    /// <summary>
    /// Whether an element stands flipped: only family instances can be.
    /// </summary>
    public static class FlipUtils
    {
        public static bool IsFacingFliped(this Element element)
        {
            return element is FamilyInstance instance && instance.FacingFlipped;
        }

        public static bool IsHandFliped(this Element element)
        {
            return element is FamilyInstance instance && instance.HandFlipped;
        }
    }
}
