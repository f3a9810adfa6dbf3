// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationRodInfo, the rods of a fabrication hanger.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationRodInfo : APIObject
    {
        private readonly List<XYZ> _ends = new List<XYZ>();
        private readonly List<double> _lengths = new List<double>();

        public int RodCount => _ends.Count;

        public XYZ GetRodEndPosition(int rod) => _ends[rod];

        public void SetRodEndPosition(int rod, XYZ position) => _ends[rod] = position;

        public double GetRodLength(int rod) => _lengths[rod];

        /// <summary>Adds a rod (as the model gives it to the hanger).</summary>
        public void AddRod(XYZ end, double length)
        {
            _ends.Add(end);
            _lengths.Add(length);
        }
    }
}
