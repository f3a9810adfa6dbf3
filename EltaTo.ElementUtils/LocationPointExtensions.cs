using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class LocationPointExtensions
    {
        /// <summary>
        /// Moves the element placed by a point so that its point is the given one; false for an
        /// element placed otherwise.
        /// </summary>
        public static bool SetLocationPoint(this Element element, XYZ point)
        {
            if (!(element?.Location is LocationPoint location) || point == null)
            {
                return false;
            }

            location.Point = point;
            return true;
        }
    }
}
