using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// Points gathered by plane: item i holds the plane given for index i and the distinct
    /// points added to it.
    /// </summary>
    public class PlaneData
    {
        public List<PlaneDataItem> Items { get; } = new List<PlaneDataItem>();

        /// <summary>
        /// Adds the point to item index (made when missing, with every item before it); a point
        /// already held is not added again.
        /// </summary>
        public void AddItem(int index, Plane plane, XYZ point)
        {
            while (Items.Count <= index)
            {
                Items.Add(new PlaneDataItem());
            }
            PlaneDataItem item = Items[index];
            item.Plane = plane;
            if (!item.Points.Any(p => p.IsAlmostEqualTo(point)))
            {
                item.Points.Add(point);
            }
        }

        /// <summary>
        /// The middle (mean) of each item's points, in item order.
        /// </summary>
        public List<XYZ> GetMidlePoints()
        {
            return Items.Select(item => item.Points.Aggregate(XYZ.Zero, (sum, p) => sum + p) / item.Points.Count).ToList();
        }
    }
}
