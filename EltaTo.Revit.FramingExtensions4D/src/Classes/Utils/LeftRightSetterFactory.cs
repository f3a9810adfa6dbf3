/*
 * Returns the do-nothing setter only when ridges are not inserted and either miter is true or the
 * wall-tool miter flag is false. Every other combination gets a StandartLeftRightSetter built from
 * the first three arguments.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LeftRightSetterFactory
    {
        public static ILeftRightSetter Create(bool bottom, bool rotateBySlope, XYZ bottomToTopDirection, bool miter, bool isertRidges,bool applyMitterOffToWallToolMitterTopBottomPlates)
        {
            if (!isertRidges)
            {
                if (miter || !applyMitterOffToWallToolMitterTopBottomPlates)
                {
                    return new EmptyLeftRightSetter();
                }
            }
            return new StandartLeftRightSetter(bottom, rotateBySlope, bottomToTopDirection);
        }

        
    }
}
