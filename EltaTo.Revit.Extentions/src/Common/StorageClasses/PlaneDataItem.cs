using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// A plane and the points found on it.
    /// </summary>
    public class PlaneDataItem
    {
        public Plane Plane { get; set; }

        public List<XYZ> Points { get; } = new List<XYZ>();
    }
}
