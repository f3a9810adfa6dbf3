/*
 * Stores the position, insertion and depth points, planes, distances and depth of one cut of this
 * type. Type and Position read CutData when it is present and otherwise fall back to private
 * fields, and every write goes to both. CutData is never set in this class, so the fallback fields
 * are used until a caller assigns it. AreEqual ignores Type. Only the ICut overload of Equals is
 * defined here, so equality and hashing through object stay the inherited reference ones.
 */
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using Grid = Autodesk.Revit.DB.Grid;
using System;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class TongueGrooveCut : ICut, IEquatable<ICut>
    {
        private EltaTo.GeometryAnalyzer.Enums.CutType _type;
        private EltaTo.GeometryAnalyzer.Enums.CutPosition _position;

        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        public CutType Type
        {
            get
            {
                // Example: on a new instance CutData is null, so a Type that is set and then read
                // back comes from _type. After CutData is assigned, reads return CutData.Type.
                if (CutData != null)
                {
                    return CutData.Type;
                }
                else
                    return _type;
            }
            set
            {
                if (CutData != null)
                {
                    CutData.Type = value;
                }
                _type = value;
            }
        }
        public XYZ InsertionPoint { get; set; }
        public XYZ DepthPoint { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane crossMeasPlane1 { get; set; }
        public Plane crossMeasPlane2 { get; set; }
        public CutPosition Position
        {
            get
            {
                if (CutData != null)
                {
                    return CutData.Position;
                }
                else
                    return _position;
            }
            set
            {
                if (CutData != null)
                {
                    CutData.Position = value;
                }
                _position = value;
            }
        }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double Depth { get; set; }
        public ICut AlternativeCut { get; set; }
        public override string ToString()
        {
            return Type.ToString();
        }
        /// <summary>
        /// Two cuts count as equal when they are on the same side with the same distances and depth.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is TongueGrooveCut)
            {
                var otherCut = other as TongueGrooveCut;
                // Type is not compared, so two cuts of different Type with the same position,
                // distances and depth count as equal. Points and planes are also ignored.
                return this.Position == otherCut.Position
                    && this.DistanceFromStart1.IsDoublesEqual(otherCut.DistanceFromStart1)
                    && this.DistanceFromEnd1.IsDoublesEqual(otherCut.DistanceFromEnd1)
                    && this.Depth.IsDoublesEqual(otherCut.Depth);
            }
            return false;
        }
        public bool Equals(ICut other)
        {
            // Identity is by GUID; a null argument is compared against null instead of throwing.
            return GUID == other?.GUID;
        }
    }
}
