using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A brace of a frame: the line it is laid on between the two picked members, where it sits
    /// in the depth of the frame, the settings it was added with and what was picked at its ends.
    /// </summary>
    public class DiagonalFrameSegment : VerticalFrameSegment
    {
        public DiagonalFrameSegment()
        {
        }

        public DiagonalFrameSegment(Curve curve, int number, FrameSide side, BraceAddPossiton bracingPossition, bool buildInPlace, BracingInfo bracingSettings = null)
            : base(curve, number, side)
        {
            BracingPossition = bracingPossition;
            BuildInPlace = buildInPlace;
            BracingSettings = bracingSettings;
        }

        public BraceAddPossiton BracingPossition { get; set; }

        public bool BuildInPlace { get; set; }

        public BracingInfo BracingSettings { get; set; }

        public BracingPickedPointInfo StartInfo { get; set; }

        public BracingPickedPointInfo EndInfo { get; set; }

        public bool BraceDrawDirectionIsFromTopToBottom { get; set; }

        public void RemoveAllBeams(Document doc)
        {
            ProfileCurve?.RemoveAllBeams(doc);
        }
    }
}
