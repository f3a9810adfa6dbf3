/*
 * Turns a left-to-right direction into a measurement direction: OnLeftSide reverses it, so (1,0,0)
 * becomes (-1,0,0), and every other mode keeps it.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;

public static class StudsDimensioningTypeUtils
{
    public static XYZ GetMeasurementDirectionFromLeftDirection(XYZ leftToRightDirection,
        StudsDimensioningType mode)
    {
        if (mode == StudsDimensioningType.OnLeftSide)
            return leftToRightDirection.Negate();

        return leftToRightDirection;
    }
}
