/*
 * Stores the parameters of a dovetail mortise. Type is kept in a private field and is also copied
 * into CutData on every set, while Position and the dimensions live only on this object. AreEqual
 * matches two mortises by position, type, splinter-free text, reference edge and most numeric
 * dimensions within DoubleUtilities tolerance. Equals and GetHashCode compare GUIDs only.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Geometry;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class DovetailMortise : ICut, IEquatable<ICut>
    {
        /// <summary>
        /// Defaults to Round and is not part of AreEqual.
        /// </summary>
        public TenonShape Shape { get; set; } = TenonShape.Round;
        public CutInfo CutData { get; set; }
        private CutType _type = CutType.DovetailMortise;
        /// <summary>
        /// The getter ignores CutData, so reading Type works while CutData is null. Setting Type,
        /// however, writes CutData.Type and requires CutData to be assigned.
        /// </summary>
        public CutType Type { get => _type; set { _type = value; CutData.Type = value; } }
        public XYZ InsertionPoint { get; set; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public VectorDirection Orientation { get; set; }
        public CutPosition Position { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        /// <summary>
        /// Public field that is compared in AreEqual.
        /// </summary>
        public ReferenceEnumerationType ReferenceEdge;
        public double CrossMeas { get; set; }
        public double CrossMeas2 { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        public double Rotation { get; set; }
        public double Offset { get; set; }
        public double OffsetEnd { get; set; }
        public double CutLength { get; set; }
        public double CutWidth { get; set; }
        public double Cone { get; set; }
        public double FlankAngle { get; set; }
        public double AddDepth { get; set; }
        public double CutDepth { get; set; }
        public double MiddlePlane { get; set; }
        /// <summary>
        /// Compared as an exact string in AreEqual, so "No" and "no" count as different.
        /// </summary>
        public string SplinterFree = "No";
        public ICut AlternativeCut { get; set; } = null;
        public override string ToString()
        {
            return Type.ToString();
        }
        /// <summary>
        /// OffsetEnd, FlankAngle, Orientation, DistanceFromReferenceSide, Shape and InsertionPoint
        /// are not compared, so mortises that differ only in those still match. Any object that is
        /// not a DovetailMortise returns false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is DovetailMortise)
            {
                DovetailMortise c = other as DovetailMortise;
                return
                    this.Position == c.Position &&
                    this.Type == c.Type &&
                    this.SplinterFree == c.SplinterFree &&
                    this.ReferenceEdge == c.ReferenceEdge &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(CrossMeas, c.CrossMeas) &&
                    DoubleUtilities.IsDoublesEqual(CrossMeas2, c.CrossMeas2) &&
                    DoubleUtilities.IsDoublesEqual(Angle, c.Angle) &&
                    DoubleUtilities.IsDoublesEqual(Bevel, c.Bevel) &&
                    DoubleUtilities.IsDoublesEqual(Rotation, c.Rotation) &&
                    DoubleUtilities.IsDoublesEqual(Offset, c.Offset) &&
                    DoubleUtilities.IsDoublesEqual(CutLength, c.CutLength) &&
                    DoubleUtilities.IsDoublesEqual(CutWidth, c.CutWidth) &&
                    DoubleUtilities.IsDoublesEqual(Cone, c.Cone) &&
                    DoubleUtilities.IsDoublesEqual(AddDepth, c.AddDepth) &&
                    DoubleUtilities.IsDoublesEqual(CutDepth, c.CutDepth) &&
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
        /// <summary>
        /// A non-ICut object becomes null through the as cast and so compares false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as ICut);
        }
        #endregion
    }
}
