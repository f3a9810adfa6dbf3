using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Utilities.SerializationUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A piece of the top or bottom profile of a frame that a row of plates is laid on: its
    /// pitch, how its two ends are lengthened or cut (by the next segment, a T join, an opening,
    /// the flange of a member it meets) and the nodes it runs between. A plate that runs uncut
    /// over openings keeps its uncut segment beside the cut ones.
    /// </summary>
    public class ProfileSegment : VerticalFrameSegment
    {
        private const double PerpendicularTolerance = 1e-6;

        public ProfileSegment()
        {
        }

        public ProfileSegment(Curve curve, int number = 0, Frame.FrameSide side = Frame.FrameSide.Left) : base(curve, number, side)
        {
            Length = curve?.ApproximateLength ?? 0;
        }

        public double Length { get; set; }

        /// <summary>
        /// The angle of the segment in the frame's plane, in radians.
        /// </summary>
        public double Pitch { get; set; }

        /// <summary>
        /// The angle of the segment measured on a vertical plane, in radians.
        /// </summary>
        public double PitchOnZPlane { get; set; }

        public double RoofSlope { get; set; }

        /// <summary>
        /// The angle between the frame's start-to-end direction and the segment.
        /// </summary>
        public double StartEndAngle { get; set; }

        public double SlopeP0 { get; set; }

        public double SlopeP1 { get; set; }

        public double SlopeP0onZPlane { get; set; }

        public double SlopeP1onZPlane { get; set; }

        /// <summary>
        /// How far the analytical line is lengthened at the start (0) and the end (1); zero where
        /// the end was not moved during framing.
        /// </summary>
        public double LengthenAnalyticalLines0 { get; set; }

        public double LengthenAnalyticalLines1 { get; set; }

        [XmlIgnore]
        public EndLengthen LeftLengthen { get; set; }

        [XmlIgnore]
        public EndLengthen RightLengthen { get; set; }

        /// <summary>
        /// The planes halfway between this segment and its neighbours, where mitered plates meet.
        /// </summary>
        [XmlIgnore]
        public EndLengthen LeftHalfPlane { get; set; }

        [XmlIgnore]
        public EndLengthen RightHalfPlane { get; set; }

        public double StartFlange { get; set; }

        public double EndFlange { get; set; }

        public StartFlangeType StartFlangeType { get; set; }

        public StartFlangeType EndFlangeType { get; set; }

        public bool StartIsCuttedFlange { get; set; }

        public bool EndIsCuttedByFlange { get; set; }

        public bool StartIsCuttedByOpening { get; set; }

        public bool EndIsCuttedByOpening { get; set; }

        public bool IsEndLeft { get; set; }

        public bool IsEndRight { get; set; }

        public bool IsTConnectionStart { get; set; }

        public bool IsTConnectionEnd { get; set; }

        /// <summary>
        /// The UIDs of what the segment's ends join.
        /// </summary>
        public string JoinsToOnStart { get; set; }

        public string JoinsToOnEnd { get; set; }

        public string LeftNodeUID { get; set; }

        public string RightNodeUID { get; set; }

        public SegmentEndsVJoinData VJoinData { get; set; } = new SegmentEndsVJoinData();

        public LengthenPlatesNearSideCutOpening SideCutOpeningConnection { get; set; }

        public SerializableDictionary<string, object> Settings { get; set; }

        [XmlIgnore]
        public Dictionary<string, object> AdditionalSettings { get; set; }

        /// <summary>
        /// The segment of the plate that runs uncut over openings, where the plates are not cut.
        /// </summary>
        public ProfileSegment UnCutSegment { get; set; }

        /// <summary>
        /// Takes the line and end data of the needed segment, keeping this segment's id and the
        /// beams laid on it; the nodes it runs between change only where that is allowed.
        /// </summary>
        public void UpdateInfo(ProfileSegment needed, bool canChangeProfileNodes)
        {
            if (needed == null || ReferenceEquals(needed, this))
            {
                return;
            }

            ProfileCurve.SetCurve(needed.ProfileCurve.GetCurve());
            Number = needed.Number;
            Side = needed.Side;
            CurveFacePlane = needed.CurveFacePlane;
            Length = needed.Length;
            Pitch = needed.Pitch;
            PitchOnZPlane = needed.PitchOnZPlane;
            RoofSlope = needed.RoofSlope;
            StartEndAngle = needed.StartEndAngle;
            SlopeP0 = needed.SlopeP0;
            SlopeP1 = needed.SlopeP1;
            SlopeP0onZPlane = needed.SlopeP0onZPlane;
            SlopeP1onZPlane = needed.SlopeP1onZPlane;
            LengthenAnalyticalLines0 = needed.LengthenAnalyticalLines0;
            LengthenAnalyticalLines1 = needed.LengthenAnalyticalLines1;
            LeftLengthen = needed.LeftLengthen;
            RightLengthen = needed.RightLengthen;
            LeftHalfPlane = needed.LeftHalfPlane;
            RightHalfPlane = needed.RightHalfPlane;
            StartFlange = needed.StartFlange;
            EndFlange = needed.EndFlange;
            StartFlangeType = needed.StartFlangeType;
            EndFlangeType = needed.EndFlangeType;
            StartIsCuttedFlange = needed.StartIsCuttedFlange;
            EndIsCuttedByFlange = needed.EndIsCuttedByFlange;
            StartIsCuttedByOpening = needed.StartIsCuttedByOpening;
            EndIsCuttedByOpening = needed.EndIsCuttedByOpening;
            IsEndLeft = needed.IsEndLeft;
            IsEndRight = needed.IsEndRight;
            IsTConnectionStart = needed.IsTConnectionStart;
            IsTConnectionEnd = needed.IsTConnectionEnd;
            JoinsToOnStart = needed.JoinsToOnStart;
            JoinsToOnEnd = needed.JoinsToOnEnd;
            VJoinData = needed.VJoinData;
            SideCutOpeningConnection = needed.SideCutOpeningConnection;
            Settings = needed.Settings;
            AdditionalSettings = needed.AdditionalSettings;
            if (canChangeProfileNodes)
            {
                LeftNodeUID = needed.LeftNodeUID;
                RightNodeUID = needed.RightNodeUID;
            }

            if (UnCutSegment != null && needed.UnCutSegment != null)
            {
                UnCutSegment.UpdateInfo(needed.UnCutSegment, canChangeProfileNodes);
            }
            else
            {
                UnCutSegment = needed.UnCutSegment;
            }
        }

        public bool IsParallel(XYZ direction)
        {
            return VectorUtils.AreParallel(ProfileCurve.GetVector(), direction);
        }

        /// <summary>
        /// The pitch of the segment's line: its rise along the frame's bottom-to-top direction
        /// when the plates rotate by the slope, its rise on the vertical otherwise.
        /// </summary>
        public double GetRealPitch(bool rotateBySlope, XYZ bottomToTop)
        {
            XYZ vector = ProfileCurve.GetVector();
            double rise = rotateBySlope ? vector.DotProduct(bottomToTop.Normalize()) : vector.Z;
            return Math.Asin(Math.Max(-1, Math.Min(1, rise)));
        }

        public static bool CurrentPitchIsPerpendicular(double pitch)
        {
            return Math.Abs(Math.Cos(pitch)) < PerpendicularTolerance;
        }
    }
}
