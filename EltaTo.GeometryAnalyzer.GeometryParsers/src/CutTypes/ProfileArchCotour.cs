/*
 * Describes an arched profile contour cut: start arch, arch count, depths, radii, heels, step and
 * pitch. There is no constructor, so CutData starts null. Type always reports ProfileArchCotour no
 * matter what is assigned. AreEqual compares another contour of the same class by its settings
 * within IsDoublesEqual, while Equals and GetHashCode follow a per-instance GUID.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Enums;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Utilities;
using System;


namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    public class ProfileArchCotour : ICut
    {
        public string GUID { get; set; } = Guid.NewGuid().ToString(); 

        public CutInfo CutData { get; set; }
        public CutType Type
        {
            get
            {
                // Fixed result: the setter below changes only CutData.Type, never what this getter
                // returns.
                return CutType.ProfileArchCotour;
            }
            set
            {
                // Assigning Type requires CutData to be set first, since it is dereferenced
                // without a check.
                CutData.Type = value;
            }
        }

        public XYZ InsertionPoint { get; set; }
        public CutPosition Position { get; set; }
       
        /// <summary>
        /// AreEqual compares this with ordinal string equality, so differences in letter case
        /// count.
        /// </summary>
        public string StartArch { get; set; }
        public double DistanceFromStart1 { get; set; }
        public double DistanceFromEnd1 { get; set; }
        public double DistanceFromReferenceSide { get; set; }

        /// <summary>
        /// Public field that starts as vertical and is part of AreEqual.
        /// </summary>
        public VectorDirection Orientation = VectorDirection.Vertical;
         public int NumberArches { get; set; }
        public double Depth { get; set; }
        public double StartingDepth { get; set; }
        public double EndDepth { get; set; }
        public double Radius1 { get; set; }
        public double Radius2 { get; set; }
        public double BeginHeel { get; set; }
        public double EndHeel { get; set; }
        public double OffsetDepth { get; set; }
        public double ContourLegth { get; set; }
        public double MiddleStep { get; set; }
        public double Pitch { get; set; }
        public ICut AlternativeCut { get; set; }

        public override string ToString()
        {
            return Type.ToString();
        }
        public bool AreEqual(ICut other)
        {
            if (other is ProfileArchCotour)
            {
                ProfileArchCotour fSlotCut = other as ProfileArchCotour;
                // The Type check always holds between two instances, since both report the fixed
                // type. Depth, Radius1, Radius2 and DistanceFromReferenceSide are not compared, so
                // contours differing only there still match. InsertionPoint is compared within
                // 0.0001.
                return Position == fSlotCut.Position && Type == fSlotCut.Type
                    && Orientation == fSlotCut.Orientation
                    && StartArch == fSlotCut.StartArch
                    && NumberArches == fSlotCut.NumberArches
                    && InsertionPoint.IsTwoPointsEqualByDoubleComparison(fSlotCut.InsertionPoint, 0.0001)
                    && DistanceFromStart1.IsDoublesEqual(fSlotCut.DistanceFromStart1)
                    && DistanceFromEnd1.IsDoublesEqual(fSlotCut.DistanceFromEnd1)
                    && StartingDepth.IsDoublesEqual(fSlotCut.StartingDepth)
                    && EndDepth.IsDoublesEqual(fSlotCut.EndDepth)
                    && BeginHeel.IsDoublesEqual(fSlotCut.BeginHeel)
                    && EndHeel.IsDoublesEqual(fSlotCut.EndHeel)
                    && OffsetDepth.IsDoublesEqual(fSlotCut.OffsetDepth)
                    && ContourLegth.IsDoublesEqual(fSlotCut.ContourLegth)
                    && MiddleStep.IsDoublesEqual(fSlotCut.MiddleStep)
                    && Pitch.IsDoublesEqual(fSlotCut.Pitch);
            }
            return false;
        }

        /// <summary>
        /// Goes by GUID only; the geometric comparison is AreEqual.
        /// </summary>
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
