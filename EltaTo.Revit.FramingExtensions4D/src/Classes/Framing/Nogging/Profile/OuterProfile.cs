/*
 * Groups the pieces of an outer profile used for nogging placement: horizontal and vertical curves
 * with openings, top, bottom and combined top/bottom segments, and side end segments. Every list
 * starts empty, so readers see null only if a caller assigns it.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile
{
    public class OuterProfile
    {
        public List<CurveAndVerticalSegment> HorizontalsAndOpenings { get; set; } = new List<CurveAndVerticalSegment>();

        public List<CurveAndVerticalSegment> VerticalsAndOpenings { get; set; } = new List<CurveAndVerticalSegment>();

        public List<ProfileSegment> TopBottomProfile { get; set; } = new List<ProfileSegment>();

        public List<ProfileSegment> TopProfile { get; set; } = new List<ProfileSegment>();

        public List<ProfileSegment> BottomProfile { get; set; } = new List<ProfileSegment>();

        public List<EndFrameSegment> SideProfile { get; set; } = new List<EndFrameSegment>();
    }
}
