/*
 * Reports whether one side of a trimmer type has any beams. A null type, connection or definition
 * gives false, and IsSymetrical is not consulted, so each side is read directly.
 */
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    public static class CutstomTrimmerTypeExtensions
    {
        public static bool HasCount(this CustomTrimmerType customType, FrameSide side)
        {
            if (side == FrameSide.Left)
            {
                return customType?.CustomTypeLeft?.Definition?.GetTotalBeamCount() > 0;
            }

            return customType?.CustomTypeRight?.Definition?.GetTotalBeamCount() > 0;
        }
    }
}
