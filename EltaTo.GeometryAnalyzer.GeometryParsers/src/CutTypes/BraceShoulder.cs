/*
 * Carries the measurements of a brace shoulder cut. Its Position is stored on the object itself,
 * and only setting Type touches CutData. AreEqual matches two shoulders by position, type,
 * orientation, insertion point within 0.0001 and the numeric values. Equals and GetHashCode use
 * the GUID alone.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Geometry;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class BraceShoulder : ICut, IEquatable<ICut>
    {
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The getter always returns BraceShoulder, whatever was set. The setter writes
        /// CutData.Type, which requires CutData to be assigned first, because no constructor sets
        /// it.
        /// </summary>
        public CutType Type { get => CutType.BraceShoulder; set => CutData.Type = value; }
        public XYZ InsertionPoint { get; set; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Public field that defaults to right and is compared in AreEqual.
        /// </summary>
        public VectorDirection Orientation = VectorDirection.right;
        public CutPosition Position { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public double Angle { get; set; }
        public double Depth1 { get; set; }
        public double Depth2 { get; set; }
        public bool SplinterFree { get; set; }
        public ICut AlternativeCut { get; set; } = null;
        public override string ToString()
        {
            return Type.ToString();
        }
        /// <summary>
        /// Insertion points are matched by IsTwoPointsEqualByDoubleComparison with tolerance
        /// 0.0001, other numbers by DoubleUtilities, and SplinterFree must be equal.
        /// DistanceFromReferenceSide is not compared. Any other ICut type returns false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is BraceShoulder)
            {
                BraceShoulder c = other as BraceShoulder;
                return
                    this.Position == c.Position &&
                    this.Type == c.Type &&
                    this.Orientation == c.Orientation &&
                    EltaTo.Geometry.PointUtils.IsTwoPointsEqualByDoubleComparison(this.InsertionPoint, c.InsertionPoint, 0.0001) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(Angle, c.Angle) &&
                    DoubleUtilities.IsDoublesEqual(Depth1, c.Depth1) &&
                    DoubleUtilities.IsDoublesEqual(Depth2, c.Depth2) &&
                    this.SplinterFree == c.SplinterFree;
            }
            else
                return false;
        }

        #region IEquatable
        /// <summary>
        /// A null argument gives false because other?.GUID is null.
        /// </summary>
        public bool Equals(ICut other)
        {
            return this.GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ICut);
        }
        #endregion
    }
}
