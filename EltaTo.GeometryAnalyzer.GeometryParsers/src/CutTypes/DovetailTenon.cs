/*
 * Stores the parameters of a dovetail tenon and also exposes them through IDovetailTenonBaseCut,
 * where Point is another name for InsertionPoint. Type always reads as DovetailTenon. AreEqual
 * matches tenons by position, type, orientation, insertion point within 0.0001 and all numeric
 * dimensions. Equals and GetHashCode compare GUIDs only.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Geometry;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class DovetailTenon : ICut, IEquatable<ICut>, IDovetailTenonBaseCut
    {
        public CutInfo CutData { get; set; }
        /// <summary>
        /// The getter is fixed at DovetailTenon. The setter only writes CutData.Type, which needs
        /// CutData to be assigned because no constructor sets it.
        /// </summary>
        public CutType Type { get => CutType.DovetailTenon; set => CutData.Type = value; }
        public XYZ InsertionPoint { get; set; }
        /// <summary>
        /// Reading or writing Point reads or writes InsertionPoint, so the two always hold the same
        /// point.
        /// </summary>
        public XYZ Point { get => InsertionPoint; set => InsertionPoint = value; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public VectorDirection Orientation { get; set; } = VectorDirection.right;
        /// <summary>
        /// Stored only; AreEqual does not compare it.
        /// </summary>
        public XYZ PointOposite { get; set; }
        public CutPosition Position { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double CrossMeas { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        public double Rotation { get; set; }
        public double Offset { get; set; }

        public double Length { get; set; }
        public double Width { get; set; }
        public double Cone { get; set; }
        public double Depth { get; set; }
        public double MiddlePlane { get; set; }
        public ICut AlternativeCut { get; set; } = null;
        public override string ToString()
        {
            return Type.ToString();
        }
        /// <summary>
        /// Insertion points are compared with IsTwoPointsEqualByDoubleComparison at 0.0001 and
        /// other numbers with DoubleUtilities tolerance. Any other ICut type returns false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is DovetailTenon)
            {
                DovetailTenon c = other as DovetailTenon;
                return
                    this.Position == c.Position &&
                    this.Type == c.Type &&
                    this.Orientation == c.Orientation &&
                    EltaTo.Geometry.PointUtils.IsTwoPointsEqualByDoubleComparison(this.InsertionPoint, c.InsertionPoint, 0.0001) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(CrossMeas, c.CrossMeas) &&
                    DoubleUtilities.IsDoublesEqual(Angle, c.Angle) &&
                    DoubleUtilities.IsDoublesEqual(Bevel, c.Bevel) &&
                    DoubleUtilities.IsDoublesEqual(Rotation, c.Rotation) &&
                    DoubleUtilities.IsDoublesEqual(Offset, c.Offset) &&
                    DoubleUtilities.IsDoublesEqual(Length, c.Length) &&
                    DoubleUtilities.IsDoublesEqual(Width, c.Width) &&
                    DoubleUtilities.IsDoublesEqual(Cone, c.Cone) &&
                    DoubleUtilities.IsDoublesEqual(Depth, c.Depth) &&
                    DoubleUtilities.IsDoublesEqual(MiddlePlane, c.MiddlePlane);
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
