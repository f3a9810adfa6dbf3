/*
 * Describes a cut along a free contour profile, tied to the CutInfo given at construction. Equals
 * and GetHashCode follow the GUID, which is new for each instance. AreEqual instead compares the
 * geometry of two free contour cuts.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Utilities;
using System;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class FreeContourCut : ICut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        public CutType Type { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public CutPosition Position { get; set; }
        public ProfileByVectors ProfileContour { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane RightSidePlane { get; set; }
        public Plane LeftSidePlane { get; set; }
        public double CutDepth { get; set; }
        public ICut AlternativeCut { get; set; }
        public XYZ InsertionPoint { get; set; }

        public FreeContourCut(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }

        public bool AreEqual(ICut other)
        {
            // Matches only another FreeContourCut. Position, start and end distances and depth
            // must agree within IsDoublesEqual, and the contour loops must match. The three
            // planes, the insertion point and AlternativeCut are not compared. Both cuts need
            // ProfileContour set, since its ContourLoop is read without a null check.
            if(other is  FreeContourCut)
            {
                FreeContourCut fcc = other as FreeContourCut;
                return Position == fcc.Position &&
                    fcc.DistanceFromStart1.IsDoublesEqual(DistanceFromStart1) &&
                    fcc.DistanceFromEnd1.IsDoublesEqual(DistanceFromEnd1) &&
                    fcc.CutDepth.IsDoublesEqual(CutDepth) &&
                    fcc.ProfileContour.ContourLoop.AreEqual(ProfileContour.ContourLoop);
            }
            return false;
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
