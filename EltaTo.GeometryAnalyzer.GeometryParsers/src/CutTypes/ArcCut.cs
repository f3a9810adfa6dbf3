/*
 * Holds the measurements of an arc-shaped cut built from a CutInfo. It gives the cut two kinds of
 * equality: identity by GUID through Equals and GetHashCode, and a tolerance-based match of
 * position, type and distances through AreEqual.
 */
using System;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class ArcCut : ICut, IEquatable<ICut>
    {
        public CutInfo CutData { get; set; }
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutType Type { get; set; } = CutType.ArcCut;
        /// <summary>
        /// Reads and writes go straight to CutData, so CutData must be non-null; the constructor
        /// sets it from its argument.
        /// </summary>
        public CutPosition Position { get => CutData.Position; set => CutData.Position = value; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double CutDepth { get; set; }
        public double CutLenght { get; set; }
        public Plane CutPositionPlane { get; set; }
        public XYZ InsertionPoint { get; set; }
        public XYZ DepthPoint { get; set; }
        public ICut AlternativeCut { get; set; } = null;
        public ArcCut(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }
        /// <summary>
        /// Reports CutData.Type, which is held apart from the Type property declared here.
        /// </summary>
        public override string ToString()
        {
            return CutData.Type.ToString();
        }
        /// <summary>
        /// Compares only Position, Type, both distances and CutDepth, using DoubleUtilities
        /// tolerance. CutLenght, the plane and the points are ignored, and any object that is not
        /// an ArcCut gives false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is ArcCut)
            {
                ArcCut c = other as ArcCut;
                return
                    this.Position == c.Position &&
                    this.Type == c.Type &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(CutDepth, c.CutDepth);
            }
            else
                return false;

        }
        #region IEquatable
        /// <summary>
        /// A null argument gives false because other?.GUID is null while this GUID is set.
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
