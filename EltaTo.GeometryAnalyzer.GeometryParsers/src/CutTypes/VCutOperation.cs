/*
 * Describes one V-shaped cut on a beam, wrapping a CutInfo whose type, faces and position are read
 * and written through this object, plus its own measurements fixed by object initializers. Two
 * notions of sameness coexist: AreEqual compares the cut's position, type, reference side,
 * orientation and measurements, while Equals and GetHashCode compare only the GUID, so two
 * separately built cuts with identical values stay distinct in sets and dictionaries.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using EltaTo.ElementUtils.Extensions;
using EltaTo.CollectionExtensions;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    #region ----------------------------------VCutOperation.cs------------------------------

    public class VCutOperation : ICut, IEquatable<ICut>
    {
        public CutInfo CutData { init; get; }
        /// <summary>
        /// CutInfo must be a reference type for this setter to compile, so the change lands in the
        /// shared CutData object and is seen by every holder of that same CutInfo.
        /// </summary>
        public CutType Type { get { return CutData.Type; } set { CutData.Type = value; } }
        public XYZ InsertionPoint { init; get; }
        public List<FaceInfo> CutFaces { get { return CutData.CutFaces; } set { CutData.CutFaces = value; } }
        public FaceInfo CutPositionFace { get { return CutData.MainFace; } }

        public CutPosition Position { get { return CutData.Position; } set { CutData.Position = value; } }
        public double DistanceFromStart1 { init; get; }
        public double DistanceFromEnd1 { init; get; }
        public double DistanceFromStart2 { init; get; }
        public double DistanceFromEnd2 { init; get; }
        public double Bevel1 { init; get; }
        public double Bevel2 { init; get; }
        public double Angle1 { init; get; }
        public double Angle2 { init; get; }
        public double CrossMeas1 { init; get; }
        public double CrossMeas2 { init; get; }

        public double CutCenterDistanceFromLeftSide { init; get; }
        public double CutCenterDistanceFromRightSide { init; get; }

        public CutPosition ReferenceSide1;
        public CutPosition ReferenceSide2;

        public VectorDirection Orientation = VectorDirection.Bidirectional;
        public ICut AlternativeCut { init; get; }

        /// <summary>
        /// Each construction draws a fresh GUID unless an initializer supplies one; that value
        /// alone decides Equals and the hash code.
        /// </summary>
        public string GUID { init; get; } = System.Guid.NewGuid().ToString();


        public VCutOperation(CutInfo cutInfo)
        {
            // The instance is stored as given, so the forwarding properties fail on first use if
            // cutInfo is null.
            CutData = cutInfo;
        }




        public override string ToString()
        {
            return CutData.Type.ToString();
        }


        public bool AreEqual(ICut other)
        {
            // A cut of any other ICut type never matches, even with equal values.
            if (other is VCutOperation otherCut)
            {
                return this.Position == otherCut.Position &&
                    this.Type == otherCut.Type &&
                    this.ReferenceSide1 == otherCut.ReferenceSide1 &&
                    this.Orientation == otherCut.Orientation &&
                    this.DistanceFromStart1.IsDoublesEqual(otherCut.DistanceFromStart1) &&
                    this.DistanceFromEnd1.IsDoublesEqual(otherCut.DistanceFromEnd1) &&
                    this.Bevel1.IsDoublesEqual(otherCut.Bevel1) &&
                    this.Bevel2.IsDoublesEqual(otherCut.Bevel2) &&
                    this.Angle1.IsDoublesEqual(otherCut.Angle1) &&
                    this.Angle2.IsDoublesEqual(otherCut.Angle2) &&
                    this.CrossMeas1.IsDoublesEqual(otherCut.CrossMeas1) &&
                    this.CutCenterDistanceFromRightSide.IsDoublesEqual(otherCut.CutCenterDistanceFromRightSide);
            }
            return false;
        }


        public bool Equals(ICut other)
        {
            // A null other gives a null GUID on the right, so the result is false while this GUID
            // is set.
            return this.GUID == other?.GUID;
        }

        public override int GetHashCode()
        {
            return this.GUID.GetHashCode();
        }

        public override bool Equals(object? obj)
        {
            // Objects that are not ICut become null here and so compare as unequal.
            return this.Equals(obj as ICut);
        }
    }
    #endregion


}
