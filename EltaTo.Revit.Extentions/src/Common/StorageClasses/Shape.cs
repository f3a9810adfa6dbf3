/*
 * Cross-section shapes, where zero is undefined and minus one means none.
 */
namespace EltaTo.Revit.Extentions.Common.StorageClasses
{
    public enum Shape
    {
        Rectangular = 1, Round = 2, Oval = 3, Undefined = 0, None = -1
    }
}
