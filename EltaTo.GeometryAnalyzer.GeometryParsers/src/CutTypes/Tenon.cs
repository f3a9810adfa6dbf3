/*
 * Describes one tenon cut, reporting its Type as RoundedTenon, with Round shape and OL orientation
 * as defaults. Point is an alias of InsertionPoint, so both names read and write the same value.
 * AreEqual compares position, orientation, shape, insertion point and the numeric dimensions.
 * Equals and GetHashCode identify an instance only by its GUID.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class Tenon : ICut, IEquatable<ICut>, IDovetailTenonBaseCut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The getter never reads CutData. The setter writes only CutData.Type, which requires
        /// CutData to be non-null and does not change what Type returns.
        /// </summary>
        public CutType Type { get => CutType.RoundedTenon; set => CutData.Type = value; }
        public CutPosition Position { get; set; }
        public XYZ InsertionPoint { get; set; }
        /// <summary>
        /// Example: setting Point to a point p makes InsertionPoint return p. Since AreEqual
        /// compares InsertionPoint, it therefore also covers Point.
        /// </summary>
        public XYZ Point { get => InsertionPoint; set => InsertionPoint = value; }
        public XYZ PointOposite { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double CrossMeas { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        public double Rotation { get; set; }
        public double Offset { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Radius { get; set; }
        public double Depth { get; set; }
        public double StartDepth { get; set; }
        public double EndDepth { get; set; }
        public VectorDirection Orientation { get; set; } = VectorDirection.OL;
        public TenonShape Shape { get; set; } = TenonShape.Round;
        public Plane CutPositionPlane { get; set; }
        public Plane LeftSidePlane { get; set; }
        public Plane RightSidePlane { get; set; }
        public ICut AlternativeCut { get; set; }
        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            // A null argument or any other cut class fails the test and returns false.
            if (other is Tenon)
            {
                var otherCut = other as Tenon;
                // DistanceFromReferenceSide, PointOposite, StartDepth, EndDepth and the three
                // planes are not compared, so tenons that differ only in those still match.
                return this.Position == otherCut.Position
                    && this.Type == otherCut.Type
                    && this.Orientation == otherCut.Orientation
                    && this.Shape == otherCut.Shape
                    && this.InsertionPoint.IsTwoPointsEqualByDoubleComparison(otherCut.InsertionPoint)
                    && this.DistanceFromStart1.IsDoublesEqual(otherCut.DistanceFromStart1)
                    && this.DistanceFromEnd1.IsDoublesEqual(otherCut.DistanceFromEnd1)
                    && this.CrossMeas.IsDoublesEqual(otherCut.CrossMeas)
                    && this.Angle.IsDoublesEqual(otherCut.Angle)
                    && this.Bevel.IsDoublesEqual(otherCut.Bevel)
                    && this.Rotation.IsDoublesEqual(otherCut.Rotation)
                    && this.Offset.IsDoublesEqual(otherCut.Offset)
                    && this.Length.IsDoublesEqual(otherCut.Length)
                    && this.Width.IsDoublesEqual(otherCut.Width)
                    && this.Radius.IsDoublesEqual(otherCut.Radius)
                    && this.Depth.IsDoublesEqual(otherCut.Depth);
            }
            return false;
        }
        public bool Equals(ICut other)
        {
            // With the null-conditional access, a null argument returns false while GUID is set,
            // instead of throwing.
            return GUID == other?.GUID;
        }

        /// <summary>
        /// Hash by reference
        /// </summary>
        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }

        /// <summary>
        /// Optional – lets you use it in non-generic contexts
        /// </summary>
        public override bool Equals(object? obj)
        {
            return Equals(obj as ICut);
        }
    }
}
