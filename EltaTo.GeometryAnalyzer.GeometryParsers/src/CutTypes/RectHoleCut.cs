/*
 * Holds the dimensions, angles, planes and curves of one rectangular hole cut, built around a
 * CutInfo passed to the constructor. Position is read from and written to that CutInfo, while Type
 * is stored on the object, so changing Type leaves CutData.Type unchanged. AreEqual compares
 * points, distances, sizes and angles through the comparison helpers. Equals and GetHashCode use
 * only the per-instance GUID.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{    public class RectHoleCut : ICut, IEquatable<ICut>
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public CutInfo CutData { get; set; }
        public CutType Type { get; set; }
        /// <summary>
        /// This passes through to CutData, so a cut built with a null CutInfo throws on any
        /// Position access, including the one inside AreEqual.
        /// </summary>
        public CutPosition Position { get => CutData.Position; set => CutData.Position = value; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double CutDepth { get; set; }
        public double CutWidth { get; set; }
        public double CutLenght { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        public double Rotation { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane LeftSidePlane { get; set; }
        public Plane RightSidePlane { get; set; }
        public Curve LengthCurve { get; set; }
        public Curve WidthCurve { get; set; }
        /// <summary>
        /// It is not initialized, so it stays null until a caller assigns a loop.
        /// </summary>
        public List<Curve> OpeningLoopOnPositionPlane { get; set; }
        public XYZ InsertionPoint { get; set; }
        /// <summary>
        /// Only code in the same assembly can set DepthPoint or the center line below it; outside
        /// callers can only read them.
        /// </summary>
        public XYZ DepthPoint { get; internal set; }
        public CutPosition EndCutPosition { get; set; }
        public Line CenterFaceCenterLineFromCutPosToOposit { get; internal set; }
        public XYZ AngleDir { get; set; }
        public ICut AlternativeCut { get; set; }
        public RectHoleCut(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }

        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {

            // A null argument, or one that is not a RectHoleCut, fails the type test and returns
            // false.
            if (other is RectHoleCut)
            {
                var otherCut = other as RectHoleCut;
                // Planes, curves, the opening loop, EndCutPosition and AngleDir are not compared.
                // Two holes with equal measurements therefore count as equal even if that geometry
                // differs.
                return this.Position == otherCut.Position
                    && this.Type == otherCut.Type
                    && this.InsertionPoint.IsTwoPointsEqualByDoubleComparison(otherCut.InsertionPoint)
                    && this.DepthPoint.IsTwoPointsEqualByDoubleComparison(otherCut.DepthPoint)
                    && this.DistanceFromStart1.IsDoublesEqual(otherCut.DistanceFromStart1)
                    && this.DistanceFromEnd1.IsDoublesEqual(otherCut.DistanceFromEnd1)
                    && this.DistanceFromReferenceSide.IsDoublesEqual(otherCut.DistanceFromReferenceSide)
                    && this.CutDepth.IsDoublesEqual(otherCut.CutDepth)
                    && this.CutWidth.IsDoublesEqual(otherCut.CutWidth)
                    && this.CutLenght.IsDoublesEqual(otherCut.CutLenght)
                    && this.Angle.IsDoublesEqual(otherCut.Angle)
                    && this.Bevel.IsDoublesEqual(otherCut.Bevel)
                    && this.Rotation.IsDoublesEqual(otherCut.Rotation);
            }
            return false;
        }
        /// <summary>
        /// Reference equality 
        /// </summary>
        public bool Equals(ICut other)
        {
            // Because of the null-conditional access, a null argument is compared against null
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
