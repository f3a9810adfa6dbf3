using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Turning a framing member over (flipping its facing), each call telling whether the member
    /// was actually turned.
    /// </summary>
    public static class FamilyInstanceFacingExtensions
    {
        /// <summary>
        /// Turns the member over whatever its facing is; false when it cannot be flipped.
        /// </summary>
        public static bool FlipFacing(this FamilyInstance beam)
        {
            return beam != null && beam.CanFlipFacing && beam.flipFacing();
        }

        /// <summary>
        /// Turns the member over unless it is flipped already.
        /// </summary>
        public static bool FlipFacingIfNeeded(this FamilyInstance beam)
        {
            return beam != null && !beam.FacingFlipped && beam.FlipFacing();
        }

        /// <summary>
        /// Turns a flipped member back to its default facing.
        /// </summary>
        public static bool UnFlipFacingIfNeeded(this FamilyInstance beam)
        {
            return beam != null && beam.FacingFlipped && beam.FlipFacing();
        }
    }
}
