/*
 * Holds the measured details of one mortise cut and decides when two mortises count as the same.
 * Type and Position route reads and writes through the attached CutInfo when there is one, and
 * fall back to local fields when it is null. A fresh GUID per instance makes Equals and
 * GetHashCode follow identity, while AreEqual compares geometry, so hash sets keep two
 * geometrically equal mortises apart.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// Mortise cut; type and side live in CutData when it is set, else in the local fields.
    /// </summary>
    public class MortiseCut : ICut
    {
        /// <summary>
        /// The setter is public, so copying one cut's GUID onto another makes the two Equal and
        /// gives them the same hash code.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        private CutType _type;
        private CutPosition _position;
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The local field is always written, so it still holds the last value if CutData is
        /// cleared.
        /// </summary>
        public CutType Type
        {
            get
            {
                if (CutData != null)
                {
                    return CutData.Type;
                }
                return _type;
            }
            set
            {
                if (CutData != null)
                {
                    // Writing through CutData changes the shared CutInfo, so every other cut
                    // holding the same CutInfo sees the new type.
                    CutData.Type = value;
                }
                _type = value;
            }
        }
        public CutPosition Position
        {
            get
            {
                if (CutData != null)
                {
                    return CutData.Position;
                }
                return _position;
            }
            set
            {
                if (CutData != null)
                {
                    // As with Type, this updates the shared CutInfo for all of its holders, not
                    // just this cut.
                    CutData.Position = value;
                }
                _position = value;
            }
        }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double CornerRadius { get; set; }
        public double CutDepth { get; set; }
        public double CutWidth { get; set; }
        public double CutLenght { get; set; }
        public double Angle { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane LeftSidePlane { get; set; }
        public Plane RightSidePlane { get; set; }
        public Curve LengthCurve { get; set; }
        public Curve WidthCurve { get; set; }
        public XYZ InsertionPoint { get; set; }
        /// <summary>
        /// Only this assembly can set the depth point.
        /// </summary>
        public XYZ DepthPoint { get; internal set; }
        public TenonShape Shape { get; set; }
        public XYZ AngleDir { get; set; }
        public ICut AlternativeCut { get; set; }

        public MortiseCut(CutInfo cutInfo)
        {
            // A null cutInfo is stored as given; Type and Position then use the local fields,
            // which start at their enum defaults.
            CutData = cutInfo;
        }
        public override string ToString()
        {
            // Reads CutData.Type directly instead of the Type property, so unlike Type it has no
            // fallback and needs CutData to be set.
            return CutData.Type.ToString();
        }

        /// <summary>
        /// All sizes must match within tolerance, not merely be at least the other's as in housing
        /// cuts; shape, planes, curves and angle direction are not compared.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is MortiseCut)
            {
                MortiseCut mCut = other as MortiseCut;
                // Points are matched with a fixed tolerance of 0.0001, while plain numbers use the
                // default tolerance of IsDoublesEqual.
                return Position == mCut.Position
                    && Type == mCut.Type
                    && InsertionPoint.IsTwoPointsEqualByDoubleComparison(mCut.InsertionPoint, 0.0001)
                    && DepthPoint.IsTwoPointsEqualByDoubleComparison(mCut.DepthPoint, 0.0001)
                    && DistanceFromStart1.IsDoublesEqual(mCut.DistanceFromStart1)
                    && DistanceFromEnd1.IsDoublesEqual(mCut.DistanceFromEnd1)
                    && DistanceFromReferenceSide.IsDoublesEqual(mCut.DistanceFromReferenceSide)
                    && CornerRadius.IsDoublesEqual(mCut.CornerRadius)
                    && CutDepth.IsDoublesEqual(mCut.CutDepth)
                    && CutWidth.IsDoublesEqual(mCut.CutWidth)
                    && CutLenght.IsDoublesEqual(mCut.CutLenght)
                    && Angle.IsDoublesEqual(mCut.Angle);
            }
            return false;
        }
        public bool Equals(ICut other)
        {
            // A null other makes the right side null, so the result is false as long as this cut's
            // GUID is set.
            return GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            // Because this hash matches Equals, changing GUID while the cut sits in a hash set or
            // dictionary key leaves it under the old hash.
            return GUID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ICut);
        }
    }

}
