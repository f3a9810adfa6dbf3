/*
 * Holds a simple birdmouth cut. Its type, faces and position are forwarded to the wrapped CutInfo,
 * while the planes, faces, connection curve, vectors and measurements are kept on the object.
 * AreEqual compares position, type and every numeric measurement within DoubleUtilities tolerance.
 * Equals and GetHashCode compare only GUIDs, so matching by parameters and matching by identity
 * are separate checks.
 */
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using EltaTo.Geometry;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class BirdMouthSimple : ICut, IEquatable<ICut>
    {
        public CutInfo CutData { get; set; }
        //CutDetail3D
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Type, CutFaces and Position delegate to CutData, so the CutInfo given to the constructor
        /// must not be null. Edits made here change that shared CutInfo.
        /// </summary>
        public CutType Type { get => CutData.Type; set => CutData.Type = value; }
        public List<FaceInfo> CutFaces { get => CutData.CutFaces; set => CutData.CutFaces = value; }
        //VectorDirection type is not relate to Left and Right but to start and end vector
        public VectorDirection Orientation = VectorDirection.right;
        public CutPosition Position { get => CutData.Position; set => CutData.Position = value; }
        /// <summary>
        /// The planes, faces, curve and vectors are plain stored values; this class neither derives
        /// them nor compares them in AreEqual.
        /// </summary>
        public Plane CutPositionPlane { get; set; }
        public Plane LeftSidePlane { get; set; }
        public Plane RightSidePlane { get; set; }
        public FaceInfo StartFace { get; set; }
        public FaceInfo EndFace { get; set; }
        public Curve ConnectionCurve { get; set; }
        public XYZ InsertionPoint { get; set; }
        public XYZ StartFaceVectorFromConnection { get; set; }
        public XYZ EndFaceVectorFromConnection { get; set; }
        public XYZ StartFaceVectorFromCutPlane { get; set; }
        public XYZ EndFaceVectorFromCutPlane { get; set; }

        //Side1
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }

        //Bevel
        public double Bevel { get; set; }

        //Incl_1
        public double Inclination1 { get; set; }

        //Incl_2
        public double Inclination2 { get; set; }

        //OpeningWidth
        public double CutWidth { get; set; }

        //BirdmouthLength
        public double CutLenght { get; set; }
        //DepthOfConnectionEdgetToDepthSide
        public double DepthOfConnectionEdgeToCutPositionSide { get; set; }

        //PlumbPosFromOppSide
        public double CutCenterDistanceFromRightSide { get; set; }
        /// <summary>
        /// Null by default; this class never reads or sets it.
        /// </summary>
        public ICut AlternativeCut { get; set; } = null;

        public BirdMouthSimple(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }
        public override string ToString()
        {
            return CutData.Type.ToString();
        }
        /// <summary>
        /// Orientation, InsertionPoint and all geometry objects are not compared, so two cuts with
        /// the same measurements but different orientations still match. Any object that is not a
        /// BirdMouthSimple returns false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is BirdMouthSimple)
            {
                BirdMouthSimple c = other as BirdMouthSimple;
                return
                    this.Position == c.Position &&
                    this.Type == c.Type &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(Bevel, c.Bevel) &&
                    DoubleUtilities.IsDoublesEqual(Inclination1, c.Inclination1) &&
                    DoubleUtilities.IsDoublesEqual(Inclination2, c.Inclination2) &&
                    DoubleUtilities.IsDoublesEqual(CutWidth, c.CutWidth) &&
                    DoubleUtilities.IsDoublesEqual(CutLenght, c.CutLenght) &&
                    DoubleUtilities.IsDoublesEqual(DepthOfConnectionEdgeToCutPositionSide, c.DepthOfConnectionEdgeToCutPositionSide) &&
                    DoubleUtilities.IsDoublesEqual(CutCenterDistanceFromRightSide, c.CutCenterDistanceFromRightSide);
            }
            else
                return false;

        }
        #region IEquatable
        /// <summary>
        /// A null argument yields false since other?.GUID is null.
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
