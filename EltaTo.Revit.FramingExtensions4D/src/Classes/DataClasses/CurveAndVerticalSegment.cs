using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A curve that bounds the bays of a frame (a stud, an end, a side of an opening) with the
    /// segment and the element it comes from and the opening it belongs to; the nogging steps
    /// lay the noggings between such curves.
    /// </summary>
    public class CurveAndVerticalSegment : CurveAndSegmentBase
    {
        public CurveAndVerticalSegment(Curve curve, VerticalFrameSegment segment, Element element, string openingUid, string joinedOpeningUid)
            : base(curve, element)
        {
            Seg = segment;
            OpeningUid = openingUid;
            JoinedOpeningUid = joinedOpeningUid;
        }

        public CurveAndVerticalSegment(Curve curve, VerticalFrameSegment segment) : this(curve, segment, (Element)null, null, null) { }

        /// <summary>
        /// A piece of another bounding curve: the settings of the source are kept.
        /// </summary>
        public CurveAndVerticalSegment(Curve curve, VerticalFrameSegment segment, CurveAndVerticalSegment source, Element element, string openingUid, string joinedOpeningUid)
            : this(curve, segment, element, openingUid, joinedOpeningUid)
        {
            if (source?.Settings != null)
            {
                Settings = new Dictionary<string, object>(source.Settings);
            }
        }

        /// <summary>
        /// The segment's own curve bounds the bays.
        /// </summary>
        public CurveAndVerticalSegment(VerticalFrameSegment segment, Element element, string openingUid, string joinedOpeningUid)
            : this(segment?.ProfileCurve?.GetCurve(), segment, element, openingUid, joinedOpeningUid)
        {
        }

        public VerticalFrameSegment Seg { get; set; }

        /// <summary>
        /// A mark of what the curve stands for among the segment's curves, handed on with the
        /// segment to what the curve meets.
        /// </summary>
        public string Tag { get; set; }

        public string OpeningUid { get; set; }

        public string JoinedOpeningUid { get; set; }

        public Dictionary<string, object> Settings { get; set; }

        public void SetSetting(string key, object value)
        {
            Settings ??= new Dictionary<string, object>();
            Settings[key] = value;
        }
    }
}
