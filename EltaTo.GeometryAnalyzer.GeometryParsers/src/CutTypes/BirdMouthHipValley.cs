/*
 * Describes a hip or valley birdmouth cut whose type, faces and position live in the CutInfo it
 * wraps, while its angles, depths and purlin values are stored on the object itself. Equals and
 * GetHashCode treat two cuts as the same only when their GUIDs match. AreEqual instead matches
 * cuts by position, type, orientation and the numeric parameters within DoubleUtilities tolerance.
 */
using EltaTo.GeometryAnalyzer.Enums;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using EltaTo.Geometry;
using EltaTo.Utilities;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class BirdMouthHipValley : ICut, IEquatable<ICut>
    {
        public CutInfo CutData { get; set; }
        //Insert
        public XYZ InsertionPoint { get; set; }
        //CutDetail3D
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        /// <summary>
        /// Type, CutFaces and Position pass through to CutData, so CutData must be set first.
        /// Setting them here changes the CutInfo seen by every holder of that instance.
        /// </summary>
        public CutType Type { get => CutData.Type; set => CutData.Type = value; }
        public List<FaceInfo> CutFaces { get => CutData.CutFaces; set => CutData.CutFaces = value; }
        /// <summary>
        /// Public field, not a property; it defaults to left and takes part in AreEqual.
        /// </summary>
        public VectorDirection Orientation = VectorDirection.left;
        /// <summary>
        /// Read-only view of CutData.MainFace; it cannot be set through this cut.
        /// </summary>
        public FaceInfo CutPositionFace { get => CutData.MainFace; }
        public CutPosition Position { get => CutData.Position; set => CutData.Position = value; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        //Bevel
        public double Bevel { get; set; }
        //AngleRight
        public double AngleRight { get; set; }
        //AngleLeft
        public double AngleLeft { get; set; }
        //Side1Disp
        public double CutCenterDistanceFromRightSide { get; set; }
        //RidgeHeight
        public double RidgeHeight { get; set; }
        //BMPlumbDepth
        public double BMPlumbDepth { get; set; }
        //PurlinLeft
        public double PurlinLeft { get; set; }
        //PurlinRight
        public double PurlinRight { get; set; }
        //ReliefCut
        public bool ReliefCut { get; set; }
        //oneSided
        public bool OneSided { get; set; }
        public ICut AlternativeCut { get; set; } = null;

        /// <summary>
        /// Keeps the given CutInfo by reference, so later edits through the pass-through properties
        /// show up in the caller's CutInfo too.
        /// </summary>
        public BirdMouthHipValley(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }
        public override string ToString()
        {
            return CutData.Type.ToString();
        }
        /// <summary>
        /// ReliefCut, OneSided, InsertionPoint and CutFaces are left out of the match, so cuts that
        /// differ only there still count as equal. Any other ICut type gives false.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is BirdMouthHipValley)
            {
                BirdMouthHipValley c = other as BirdMouthHipValley;
                return
                    this.Position == c.Position &&
                    this.Type == c.Type &&
                    Orientation == c.Orientation &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromStart1, c.DistanceFromStart1) &&
                    DoubleUtilities.IsDoublesEqual(DistanceFromEnd1, c.DistanceFromEnd1) &&
                    DoubleUtilities.IsDoublesEqual(Bevel, c.Bevel) &&
                    DoubleUtilities.IsDoublesEqual(AngleRight, c.AngleRight) &&
                    DoubleUtilities.IsDoublesEqual(AngleLeft, c.AngleLeft) &&
                    DoubleUtilities.IsDoublesEqual(CutCenterDistanceFromRightSide, c.CutCenterDistanceFromRightSide) &&
                    DoubleUtilities.IsDoublesEqual(RidgeHeight, c.RidgeHeight) &&
                    DoubleUtilities.IsDoublesEqual(BMPlumbDepth, c.BMPlumbDepth) &&
                    DoubleUtilities.IsDoublesEqual(PurlinLeft, c.PurlinLeft) &&
                    DoubleUtilities.IsDoublesEqual(PurlinRight, c.PurlinRight);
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

        /// <summary>
        /// The hash uses only the GUID, which keeps it consistent with Equals. Since GUID has a
        /// public setter, it must not change while the cut is stored in a hash set or used as a
        /// dictionary key.
        /// </summary>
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
