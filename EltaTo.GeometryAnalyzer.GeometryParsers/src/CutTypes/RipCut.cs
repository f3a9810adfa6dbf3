using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using System.Security.Cryptography;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class RipCut : ICut, IEquatable<ICut>
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        public CutType Type { get; set; }
        /// <summary>
        /// Per the original note, this is measured from the start point of the analysis to the cut
        /// plane.
        /// </summary>
        public double DistanceFromStart1 { get; set; } // Расстояние от начальной точки анализа до плоскости выреза
        public double DistanceFromEnd1 { get; set; }// Расстояние от плоскости выреза до конечной точки анализа как раньше называл ZDistanceFromEnding
        public CutPosition Position { get; set; }
        /// <summary>
        /// Per the original note, this runs from the edge of the matching side to the edge of the
        /// cut plane nearest the end point of the analysis.
        /// </summary>
        public double DistanceFromReferenceSide { get; set; }// Расстояние от ришки соответствующей стороны до ближайшего ребра плоскости выреза ближе к ening точке анализа
        public XYZ InsertionPoint { get; set; }
        public double Angle { get; set; }
        public double Depth { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane ReferenceSidePlane { get; set; }
        public Plane CutDatumPlane { get; set; }
        public override string ToString()
        {
            return Type.ToString();
        }
        public ICut AlternativeCut { get; set; }
        public RipCut(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }

        /// <summary>
        /// Only Position, Type, the three distances, Depth and Angle decide equality;
        /// InsertionPoint and the planes are ignored, so cuts at different points with equal
        /// distances compare equal.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is RipCut)
            {
                var otherCut = other as RipCut;
                return this.Position == otherCut.Position
                    && this.Type == otherCut.Type
                    && this.DistanceFromStart1.IsDoublesEqual(otherCut.DistanceFromStart1)
                    && this.DistanceFromEnd1.IsDoublesEqual(otherCut.DistanceFromEnd1)
                    && this.DistanceFromReferenceSide.IsDoublesEqual(otherCut.DistanceFromReferenceSide)
                    && this.Depth.IsDoublesEqual(otherCut.Depth)
                    && this.Angle.IsDoublesEqual(otherCut.Angle);
            }
            return false;
        }
        /// <summary>
        /// Reference equality 
        /// </summary>
        public bool Equals(ICut other)
        {
            // Identity by GUID rather than by geometry; use AreEqual to find matching
            // measurements.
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
