using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A piece of a frame that members are laid on: the curve of the piece on the frame's profile
    /// with the framing beams placed along it, the side of the frame it belongs to and the
    /// segments its ends join. Studs, frame ends and the plates, noggings and other pieces built
    /// on it are all kept as segments.
    /// </summary>
    public class VerticalFrameSegment : IProfileCurve
    {
        public VerticalFrameSegment()
        {
            UID = Guid.NewGuid().ToString();
            ProfileCurve = new ProfileCurve();
        }

        public VerticalFrameSegment(Curve curve, int number = 0, FrameSide side = FrameSide.Left) : this()
        {
            ProfileCurve.SetCurve(curve);
            Number = number;
            Side = side;
        }

        public string UID { get; set; }

        /// <summary>
        /// The segment's number among the segments of its kind.
        /// </summary>
        public int Number { get; set; }

        public FrameSide Side { get; set; }

        public ProfileCurve ProfileCurve { get; set; }

        /// <summary>
        /// The UID of the segment the top end joins.
        /// </summary>
        public string TopUID { get; set; }

        /// <summary>
        /// The UID of the segment the bottom end joins.
        /// </summary>
        public string BottomUID { get; set; }

        /// <summary>
        /// The face the segment's members are laid against, when it is not the frame's plane; worked
        /// out again at each framing, so it is not saved with the frame.
        /// </summary>
        [XmlIgnore]
        public EndLengthen CurveFacePlane { get; set; }

        /// <summary>
        /// Marks that the framing steps put on a segment while they work on it: its kind, its
        /// beam's number or the UID of the segment it was taken from.
        /// </summary>
        public string TMP_TAG { get; set; }

        public string TMP_TAG2 { get; set; }

        public string TMP_TAG3 { get; set; }

        /// <summary>
        /// The beams of the segment in the model, split pieces included, slot by slot.
        /// </summary>
        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            List<FramingBeam> framingBeams = ProfileCurve?.FramingBeamsMngr?.FramingBeams ?? new List<FramingBeam>();
            return framingBeams.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        /// <summary>
        /// Deletes the segment's beams from the model; its beam slots stay, to be filled again.
        /// </summary>
        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }

        /// <summary>
        /// The segment as the one member picked on it: a copy with the segment's UID, number, side
        /// and joins, the member's own line and only the slot holding the member (by the UID
        /// given, else the member's); null without a segment.
        /// </summary>
        public static VerticalFrameSegment Convert(FamilyInstance stud, VerticalFrameSegment segment, string beamUid = null)
        {
            if (segment == null)
            {
                return null;
            }

            var result = new VerticalFrameSegment
            {
                UID = segment.UID,
                Number = segment.Number,
                Side = segment.Side,
                TopUID = segment.TopUID,
                BottomUID = segment.BottomUID,
                CurveFacePlane = segment.CurveFacePlane
            };
            Curve curve = (stud?.Location as LocationCurve)?.Curve ?? segment.ProfileCurve?.GetCurve();
            if (curve != null)
            {
                result.ProfileCurve.SetCurve(curve);
            }

            FramingBeam framingBeam = segment.ProfileCurve?.FramingBeamsMngr?.Find(beamUid ?? stud?.UniqueId);
            if (framingBeam != null)
            {
                result.ProfileCurve.FramingBeamsMngr.AddFramingBeam(framingBeam);
            }

            return result;
        }

        public static bool HasFramingBeams(VerticalFrameSegment segment)
        {
            return segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams?.Count > 0;
        }

        /// <summary>
        /// Writes on which side of the frame the beam stands to its left and right side
        /// parameters.
        /// </summary>
        public static void SetSideParameterToBeam(Element beam, FrameSide side)
        {
            beam?.LookupParameter(GLOBAL_PARAMETERS.LEFT_SIDE)?.Set(side == FrameSide.Left ? 1 : 0);
            beam?.LookupParameter(GLOBAL_PARAMETERS.RIGHT_SIDE)?.Set(side == FrameSide.Right ? 1 : 0);
        }
    }
}
