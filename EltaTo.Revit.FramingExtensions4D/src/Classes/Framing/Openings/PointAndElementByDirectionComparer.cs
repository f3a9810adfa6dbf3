using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry.Comparers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Openings
{
    /// <summary>
    /// Orders the points where a line met elements along a direction; points at the same place
    /// keep the order of their elements' ids.
    /// </summary>
    public class PointAndElementByDirectionComparer : IComparer<PointAndElement>
    {
        private readonly XYZ_ByDirectionComparer _comparer;

        public PointAndElementByDirectionComparer(XYZ direction, Document doc)
        {
            _comparer = new XYZ_ByDirectionComparer(direction);
        }

        public int Compare(PointAndElement x, PointAndElement y)
        {
            int result = _comparer.Compare(x?.Point ?? XYZ.Zero, y?.Point ?? XYZ.Zero);
            if (result != 0)
            {
                return result;
            }

            long xId = x?.Element?.Id?.Value ?? -1;
            long yId = y?.Element?.Id?.Value ?? -1;
            return xId.CompareTo(yId);
        }
    }
}
