/*
 * Describes a layout position mark: a cut with left and right lines and a layout length. Type and
 * Position read through to CutData when one is attached and fall back to local fields otherwise.
 * Identity goes by a per-instance GUID, and AreEqual compares position, distances and length.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using Autodesk.Revit.DB;
using EltaTo.Geometry;


namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class LayoutPositionMarkCut : ICut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Default type used while no CutData is attached. The Type setter also writes here, so the
        /// value survives if CutData is later cleared.
        /// </summary>
        CutType _type = CutType.PositionLayoutMark;
        CutPosition _position;
        public CutInfo CutData { get; set; }
        public CutType Type
        {
            get
            {
                if(CutData != null)
                {
                    return CutData.Type;
                }
                return _type;
            }
            set
            {
                // Keeps CutData and the local field in step. A getter reading CutData can still
                // differ from the field if CutData.Type is changed directly.
                if(CutData != null)
                {
                    CutData.Type = value;
                }
                _type = value;
            }
        }
        
        public XYZ InsertionPoint { get; set; }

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
                    CutData.Position = value;
                }
                _position = value;
            }
        }
        
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public Curve LeftLine { get; set; }
        public Curve RightLine { get; set; }
        public double LayoutLength { get; set; }
        public ICut AlternativeCut { get; set; }

        public LayoutPositionMarkCut()
        {
        }

        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            // The as cast turns null or any other cut type into a plain false. Type, LeftLine,
            // RightLine, InsertionPoint and AlternativeCut are not compared.
            LayoutPositionMarkCut otherCut = other as LayoutPositionMarkCut;
            return otherCut != null && Position == otherCut.Position &&
                   otherCut.DistanceFromStart1.IsDoublesEqual(DistanceFromStart1) &&
                   otherCut.DistanceFromEnd1.IsDoublesEqual(DistanceFromEnd1) &&
                   otherCut.LayoutLength.IsDoublesEqual(LayoutLength);
        }

        public bool Equals(ICut other)
        {
            return GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return GUID.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ICut);
        }
    }
}
