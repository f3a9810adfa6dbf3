/*
 * Records one dovetail mortise tenon: its insertion and opposite points, distances, angles,
 * offset, size, cone, depth and MiddlePlane value. Type always reads DovetailMortiseTenon, and
 * Point is an alias of InsertionPoint. AreEqual matches two such tenons by position, orientation,
 * insertion point and every numeric field. Equals and GetHashCode use only the GUID.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class TenonFromDovetailMortiseDetail : ICut, IEquatable<ICut>, IDovetailTenonBaseCut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The value is fixed on read. A write goes only to CutData.Type and throws
        /// NullReferenceException if CutData was never assigned, since nothing in this class sets
        /// it.
        /// </summary>
        public CutType Type { get => CutType.DovetailMortiseTenon; set => CutData.Type = value; }
        /// <summary>
        /// This defaults to OL and is part of AreEqual, so two tenons whose orientation was never
        /// set both hold OL and match on it.
        /// </summary>
        public VectorDirection Orientation { get; set; } = VectorDirection.OL;
        public XYZ InsertionPoint { get; set; }
        /// <summary>
        /// This shares storage with InsertionPoint, so a value set through either name is seen
        /// through both.
        /// </summary>
        public XYZ Point { get => InsertionPoint; set => InsertionPoint = value; }
        public XYZ PointOposite { get; set; }
        public CutPosition Position { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double CrossMeas { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        public double Rotation { get; set; }
        public double Offset { get; set; }
        public double CutLength { get; set; }
        public double Width { get; set; }
        public double Cone { get; set; }
        public double Depth { get; set; }
        public double MiddlePlane { get; set; }
        public ICut AlternativeCut { get; set; }
        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            // A null argument or any other cut class falls through to false.
            if (other is TenonFromDovetailMortiseDetail)
            {
                var otherCut = other as TenonFromDovetailMortiseDetail;
                // PointOposite, AlternativeCut and CutData are not compared. MiddlePlane is
                // compared as a number, like the other double fields.
                return this.Position == otherCut.Position
                    && this.Type == otherCut.Type
                    && this.Orientation == otherCut.Orientation
                    && this.InsertionPoint.IsTwoPointsEqualByDoubleComparison(otherCut.InsertionPoint)
                    && this.DistanceFromStart1.IsDoublesEqual(otherCut.DistanceFromStart1)
                    && this.DistanceFromEnd1.IsDoublesEqual(otherCut.DistanceFromEnd1)
                    && this.CrossMeas.IsDoublesEqual(otherCut.CrossMeas)
                    && this.Angle.IsDoublesEqual(otherCut.Angle)
                    && this.Bevel.IsDoublesEqual(otherCut.Bevel)
                    && this.Rotation.IsDoublesEqual(otherCut.Rotation)
                    && this.Offset.IsDoublesEqual(otherCut.Offset)
                    && this.CutLength.IsDoublesEqual(otherCut.CutLength)
                    && this.Width.IsDoublesEqual(otherCut.Width)
                    && this.Cone.IsDoublesEqual(otherCut.Cone)
                    && this.Depth.IsDoublesEqual(otherCut.Depth)
                    && this.MiddlePlane.IsDoublesEqual(otherCut.MiddlePlane);
            }
            return false;
        }
        public bool Equals(ICut other)
        {
            // This checks identity only: a tenon with the same measurements but a different GUID
            // is not equal here.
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
