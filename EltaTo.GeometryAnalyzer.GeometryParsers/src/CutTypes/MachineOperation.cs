/*
 * Holds the measured details of one machine operation built from a CutInfo, together with static
 * helpers that group end cuts by angle or by bevel. Type, Position, CutFaces and MainFace are
 * views onto the CutData set in the constructor. That object must therefore stay non-null, and it
 * is shared with anyone else holding it. An operation can point to a CombinedCut, and AreEqual
 * walks that chain before comparing its own measurements. Equals and GetHashCode instead follow
 * the GUID, which is new for each instance.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// This class wil be used to save the exact details of a machine operation
    /// </summary>
    public class MachineOperation : ICut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString();
        public CutInfo CutData { get; set; }
        public MachineOperation CombinedCut { get; set; }

        public PositionSide CutFaceSide;
        /// <summary>
        /// Reads and writes the face list held in CutData, so a change here is seen by every holder
        /// of the same CutInfo.
        /// </summary>
        public List<FaceInfo> CutFaces
        {
            get
            {
                return CutData.CutFaces;
            }
            set
            {
                CutData.CutFaces = value;
            }
        }
        public FaceInfo MainFace
        {
            get
            {
                return CutData.MainFace;
            }
        }
        public Plane MainFacePlane
        {
            get
            {
                // Needs MainFace to be set, as it is read without a null check.
                return MainFace.P;
            }
        }
        public XYZ InsertionPoint { get; set; }
        public XYZ InsertionPointTopSide { get; set; }
        public XYZ InsertionPointOnOpositeSide { get; set; }
        public XYZ InsertionPointOnOpositeSideTopSide { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromStartOnOposideSide { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double Angle { get; set; }
        public double CutAngleInRespectToRightSide { get; set; }
        public double Bevel { get; set; }
        public double SlopeAngle { get; set; }
        public double RotationAngle { get; set; }
        public double CutDepth { get; set; }
        public double DepthByOppositeSide { get; set; }
        public double DepthV { get; set; }
        public double CutLenght { get; set; }
        public double Radius { get; set; }
        public double Diameter { get; set; }
        public double CrossMeas1 { get; set; }
        public double CrossMeas2 { get; set; }
        public double CutWidth { get; set; }
        public double CutWidthByOppositeSide { get; set; }
        public XYZ DepthPoint { get; set; }
        public Plane CutPositionPlane { get; set; }
        public Plane OpositePositionPlane { get; set; }
        public Plane crossMeasPlane1 { get; set; }
        public Plane crossMeasPlane2 { get; set; }
        public List<Curve> CutEdgesOnCutPositionFace { get; set; }
        public FaceInfo DepthFace { get; set; }
        public CutType Type
        {
            get
            {
                return CutData.Type;
            }
            set
            {
                CutData.Type = value;
            }
        }
        
        /// <summary>
        /// Position lives in CutData. ActualPosition below is a separate value that AreEqual does
        /// not compare.
        /// </summary>
        public CutPosition Position
        {
            get
            {
                return CutData.Position;
            }
            set
            {
                CutData.Position = value;
            }
        }
        public CutPosition ActualPosition { get; set; }
        public ICut AlternativeCut { get; set; }

        /// <summary>
        /// Starts at 1 and is not part of AreEqual.
        /// </summary>
        public int Order = 1;

        public MachineOperation(CutInfo cutInfo)
        {
            CutData = cutInfo;
        }
        public override string ToString()
        {
            return CutData.Type.ToString();
        }

        #region Grouping operations
        /// <summary>
        /// Groups the end cuts by angle
        /// </summary>
        public static Dictionary<double,List<MachineOperation>> GroupEndCutsByAngle(List<MachineOperation> endCuts)
        {
            // Each key is the angle of the first operation placed in that group. Later operations
            // join a group when their angle passes IsDoublesEqual against that key, so grouping
            // depends on input order. Null or empty input gives an empty dictionary.
            Dictionary<double, List<MachineOperation>> result = new Dictionary<double, List<MachineOperation>>();
            if (!CollectionUtils.IsNullOrEmptyIList(endCuts))
            {
                foreach (var mo in endCuts)
                {
                    // FirstOrDefault on a dictionary yields a default KeyValuePair with a null
                    // Value when nothing matches, and that null is the not-found signal checked
                    // next. Each operation scans all existing groups, so the cost grows with
                    // operations times groups.
                    var matchingGroup = result.FirstOrDefault(x => mo.Angle.IsDoublesEqual(x.Key));
                    // Example: angles 45, 90, 45 give two groups. Key 45 holds the first and third
                    // operations, and key 90 holds the second.
                    if (matchingGroup.Value == null)
                    {
                        result.Add(mo.Angle, new List<MachineOperation>() { mo });
                    }
                    else
                    {
                        matchingGroup.Value.Add(mo);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same tolerance grouping as GroupEndCutsByAngle, but keyed by Bevel instead of Angle. A
        /// bevel joins the first existing key it matches; otherwise it opens a new group under its
        /// own value.
        /// </summary>
        public static Dictionary<double, List<MachineOperation>> GroupEndCutsByBevel(List<MachineOperation> endCuts)
        {
            Dictionary<double, List<MachineOperation>> result = new Dictionary<double, List<MachineOperation>>();
            if (!CollectionUtils.IsNullOrEmptyIList(endCuts))
            {
                foreach (var mo in endCuts)
                {
                    var matchingGroup = result.FirstOrDefault(x => mo.Bevel.IsDoublesEqual(x.Key));
                    if (matchingGroup.Value == null)
                    {
                        result.Add(mo.Bevel, new List<MachineOperation>() { mo });
                    }
                    else
                    {
                        matchingGroup.Value.Add(mo);
                    }
                }
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Matches only another MachineOperation. Unlike Equals, which compares GUIDs, this
        /// compares the cut itself.
        /// </summary>
        public bool AreEqual(ICut other)
        {
            if (other is MachineOperation)
            {
                MachineOperation mo = other as MachineOperation;
                // Both operations must have no CombinedCut, or both must have one that matches
                // recursively. One with and one without fails.
                if (CombinedCut == null && mo.CombinedCut == null ||
                    (CombinedCut != null && mo.CombinedCut != null && CombinedCut.AreEqual(mo.CombinedCut)))
                {
                    // Points are compared within 0.0001 and every measurement through
                    // IsDoublesEqual. The top-side insertion points, planes, edges, DepthFace,
                    // ActualPosition and Order are left out, so operations differing only there
                    // still count as equal.
                    if (CutData.Position == mo.CutData.Position &&
                        Type == mo.Type &&
                        CutFaceSide == mo.CutFaceSide &&
                        InsertionPoint.IsTwoPointsEqualByDoubleComparison(mo.InsertionPoint, 0.0001) &&
                        InsertionPointOnOpositeSide.IsTwoPointsEqualByDoubleComparison(mo.InsertionPointOnOpositeSide, 0.0001) &&
                        DepthPoint.IsTwoPointsEqualByDoubleComparison(mo.DepthPoint, 0.0001) &&
                        DistanceFromStart1.IsDoublesEqual(mo.DistanceFromStart1) &&
                        DistanceFromStartOnOposideSide.IsDoublesEqual(mo.DistanceFromStartOnOposideSide) &&
                        DistanceFromEnd1.IsDoublesEqual(mo.DistanceFromEnd1) &&
                        Angle.IsDoublesEqual(mo.Angle) &&
                        CutAngleInRespectToRightSide.IsDoublesEqual(mo.CutAngleInRespectToRightSide) &&
                        Bevel.IsDoublesEqual(mo.Bevel) &&
                        SlopeAngle.IsDoublesEqual(mo.SlopeAngle) &&
                        RotationAngle.IsDoublesEqual(mo.RotationAngle) &&
                        CutDepth.IsDoublesEqual(mo.CutDepth) &&
                        DepthByOppositeSide.IsDoublesEqual(mo.DepthByOppositeSide) &&
                        DepthV.IsDoublesEqual(mo.DepthV) &&
                        CutLenght.IsDoublesEqual(mo.CutLenght) &&
                        Radius.IsDoublesEqual(mo.Radius) &&
                        Diameter.IsDoublesEqual(mo.Diameter) &&
                        CrossMeas1.IsDoublesEqual(mo.CrossMeas1) &&
                        CrossMeas2.IsDoublesEqual(mo.CrossMeas2) &&
                        CutWidth.IsDoublesEqual(mo.CutWidth) &&
                        CutWidthByOppositeSide.IsDoublesEqual(mo.CutWidthByOppositeSide)
                    )
                    {
                        return true;
                    }
                }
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
