// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BoundingBoxXYZ, a box given by two corners in its own transform.
using System;

namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ : APIObject
    {
        private readonly bool[] _minEnabled = { true, true, true };
        private readonly bool[] _maxEnabled = { true, true, true };

        public BoundingBoxXYZ()
        {
        }

        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;

        public bool Enabled { get; set; } = true;

        public XYZ get_Bounds(int index) => index switch
        {
            0 => Min,
            1 => Max,
            _ => throw new ArgumentOutOfRangeException(nameof(index)),
        };

        public void set_Bounds(int index, XYZ value)
        {
            if (index == 0) Min = value;
            else if (index == 1) Max = value;
            else throw new ArgumentOutOfRangeException(nameof(index));
        }

        public bool get_MinEnabled(int dimension) => _minEnabled[dimension];

        public void set_MinEnabled(int dimension, bool value) => _minEnabled[dimension] = value;

        public bool get_MaxEnabled(int dimension) => _maxEnabled[dimension];

        public void set_MaxEnabled(int dimension, bool value) => _maxEnabled[dimension] = value;

        public bool get_BoundEnabled(int bound, int dimension) => bound == 0 ? _minEnabled[dimension] : _maxEnabled[dimension];

        public void set_BoundEnabled(int bound, int dimension, bool value)
        {
            if (bound == 0) _minEnabled[dimension] = value;
            else _maxEnabled[dimension] = value;
        }
    }
}
