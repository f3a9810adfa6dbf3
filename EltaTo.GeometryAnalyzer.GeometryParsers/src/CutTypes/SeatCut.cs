/*
 * Stores the full measurement set for one seat cut: distances, depths, sizes, angles, planes, side
 * faces and edge curves, plus an alternative cut and a list of joined cuts. Type and Position use
 * the values on CutData when it is present and fall back to private fields when it is null. Every
 * write updates both, so the object works with or without a CutInfo. AreEqual is virtual and
 * compares the main measurements, the CNC command and the Parametrized flag. Equals and
 * GetHashCode use only the GUID.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class SeatCut : ICut, IEquatable<ICut>
    {
        /// <summary>
        /// These are the backing values used when CutData is null. The setters keep them in step
        /// with CutData, so if CutData is later set to null, the getters still return the last
        /// value written.
        /// </summary>
        private EltaTo.GeometryAnalyzer.Enums.CutType _type;
        private EltaTo.GeometryAnalyzer.Enums.CutPosition _position;

        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        public CutType Type
        {
            get
            {
                // Example: with CutData null, setting Type stores the value in _type only. Once a
                // CutInfo is assigned, the getter returns that CutInfo's Type instead, even if it
                // differs from _type.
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
        public double DistanceFromStartOp { get; set; }
        public double DistanceFromStartByCenter { get; set; }
        public double DistanceFromReferenceSide { get; set; }
        public double DistanceFromEnd1 { get; set; }// Расстояние от плоскости выреза до конечной точки анализа как раньше называл ZDistanceFromEnding

        public double CutDepth { get; set; }
        public double CutDepthOp { get; set; }
        public double CutWidth { get; set; }
        public double CutLenght { get; set; }
        public double Angle { get; set; }
        public double Bevel { get; set; }
        public double RotationAngle { get; set; }
        public double ChamferAngle { get; set; }
        public string CncProcessingCommand { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane LeftSidePlane { get; set; }
        public Plane RightSidePlane { get; set; }
        public Plane AnglePlane { get; set; }
        public FaceInfo CenterFace { get; set; }
        public FaceInfo LeftFace { get; set; }
        public FaceInfo RightFace { get; set; }
        public XYZ InsertionPoint { get; set; }
        public XYZ InsertionPointOp { get; set; }
        public XYZ DepthPoint { get; set; }
        public XYZ DepthPointOp { get; set; }
        public Curve LeftSideCenterFaceCurve { get; set; }
        public Curve RightSideCenterFaceCurve { get; set; }

        public Curve LeftSideCenterFaceCurveOnCutPosition { get; set; }
        public Curve RightSideCenterFaceCurveOnCutPosition { get; set; }
        public Line TopSideCenterFaceCurve { get; set; }
        public Line BottomSideCenterFaceCurve { get; set; }
        public XYZ AngleDir { get; set; }
        public VectorDirection Orientation { get; set; }
        public XYZ CenterFaceNormal { get; set; }

        public Curve CenterFaceCenterWidthCurve { get; set; }
        public ICut AlternativeCut { get; set; }
        /// <summary>
        /// This starts as an empty list rather than null, and its contents play no part in
        /// AreEqual.
        /// </summary>
        public List<ICut> JoinedCuts { get; set; } = new List<ICut>();
        /// <summary>
        /// A null cutInfo is accepted; Type and Position then use the private fields.
        /// </summary>
        public SeatCut(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }
        public bool Recalculated { get; set; }

        public bool Parametrized { get; set; }
        public XYZ InsertionPointOnPositionPlane { get; set; }

        public override string ToString()
        {
            // This reads CutData directly rather than through the Type property, so it needs
            // CutData to be set.
            return CutData.Type.ToString();
        }
        public virtual bool AreEqual(ICut other)
        {
            // The type test also accepts subclasses of SeatCut, so a derived cut can match a base
            // one unless the subclass overrides this method.
            if (other is SeatCut )
            {
                var otherCut = other as SeatCut;
                // The Op variants, DistanceFromStartByCenter, planes, faces, curves, Orientation,
                // JoinedCuts and Recalculated are not compared. CncProcessingCommand is compared
                // with object.Equals, which handles nulls, so two null commands count as equal.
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
                    && this.RotationAngle.IsDoublesEqual(otherCut.RotationAngle)
                    && this.ChamferAngle.IsDoublesEqual(otherCut.ChamferAngle)
                    && object.Equals(this.CncProcessingCommand, otherCut.CncProcessingCommand)
                    && this.Parametrized == otherCut.Parametrized;
            }
            return false;
        }

        /// <summary>
        /// Reference equality 
        /// </summary>
        public bool Equals(ICut other)
        {
            // Only the GUID matters here. Two SeatCuts with identical measurements are still
            // unequal unless one's GUID was copied to the other.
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
