/*
 * Holds the measurements of one simple scarf cut: a point, orientation, distances, angle, two
 * depths and two drilling diameters. Reading Type always gives SimpleScarf. AreEqual matches
 * scarves by these values through the comparison helpers, while Equals and GetHashCode use only
 * the GUID.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using Grid = Autodesk.Revit.DB.Grid;
using System.Numerics;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class SimpleScarf : ICut, IEquatable<ICut>
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The getter ignores CutData and always returns SimpleScarf, so any two SimpleScarf
        /// instances report the same Type. A write changes only CutData.Type and throws
        /// NullReferenceException if CutData has not been assigned.
        /// </summary>
        public CutType Type { get => CutType.SimpleScarf; set => CutData.Type = value; }
        public XYZ Point { get; set; }
        /// <summary>
        /// This public field defaults to OL and is part of the AreEqual comparison.
        /// </summary>
        public VectorDirection Orientation = VectorDirection.OL;
        public CutPosition Position { get; set; }
        public XYZ InsertionPoint { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public double Length { get; set; }
        public double Angle { get; set; }
        public double DepthAtReferenceEdge { get; set; }
        public double DepthAtOpositeReferenceSide { get; set; }
        public double DrillingDiameter1 { get; set; }
        public double DrillingDiameter2 { get; set; }
        public ICut AlternativeCut { get; set; }
        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            if (other is SimpleScarf ss)
            {
                ss = other as SimpleScarf;
                // DistanceFromReferenceSide, Length and InsertionPoint are not compared, so two
                // scarves that differ only in those still count as equal.
                return this.Position == ss.Position
                && this.Type == ss.Type
                && this.Orientation == ss.Orientation
                && this.Point.IsTwoPointsEqualByDoubleComparison(ss.Point)
                && this.DistanceFromStart1.IsDoublesEqual(ss.DistanceFromStart1)
                && this.DistanceFromEnd1.IsDoublesEqual(ss.DistanceFromEnd1)
                && this.Angle.IsDoublesEqual(ss.Angle)
                && this.DepthAtReferenceEdge.IsDoublesEqual(ss.DepthAtReferenceEdge)
                && this.DepthAtOpositeReferenceSide.IsDoublesEqual(ss.DepthAtOpositeReferenceSide)
                && this.DrillingDiameter1.IsDoublesEqual(ss.DrillingDiameter1)
                && this.DrillingDiameter2.IsDoublesEqual(ss.DrillingDiameter2);
            }
            return false;
        }
        public bool Equals(ICut other)
        {
            // Identity is by GUID; a null argument is compared against null rather than throwing.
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
