using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The zones of a frame that studs stay out of: the boxes of its openings, the gaps left for
    /// T joins and the boxes of the middle stud; and the opening boxes the other framing steps
    /// ask for, with or without the real width and height of the openings' members.
    /// </summary>
    public class FrameBoxes
    {
        private static readonly List<StudType> OpeningSideStuds = new List<StudType> { StudType.KingStud, StudType.TrimmerStud };

        public List<OrientedXYZBox> OpeningBoxes { get; set; } = new List<OrientedXYZBox>();

        public List<OrientedXYZBox> GapBoxes { get; set; } = new List<OrientedXYZBox>();

        public List<OrientedBoundingBoxFromElements> MiddleStudBoxes { get; set; } = new List<OrientedBoundingBoxFromElements>();

        /// <summary>
        /// The frame's opening boxes, each as wide as its opening with the members beside it.
        /// </summary>
        public static FrameBoxes GetBoxes(WallFramingManager frameManager)
        {
            return new FrameBoxes { OpeningBoxes = frameManager.GetOpeningBoxes(true) };
        }

        /// <summary>
        /// The opening boxes and the gaps that T joins leave in the frame.
        /// </summary>
        public static FrameBoxes GetBoxesForStudCreationBoxes(WallFramingManager frameManager, List<OrientedXYZBox> gapBoxes)
        {
            var boxes = GetBoxes(frameManager);
            boxes.GapBoxes = gapBoxes ?? new List<OrientedXYZBox>();
            return boxes;
        }

        /// <summary>
        /// Takes the boxes of the middle stud's beams, once the middle stud is placed.
        /// </summary>
        public void AddMiddleStudBoxes(WallFramingManager frameManager)
        {
            var frameVectors = frameManager.Frame.CommonWallFrameInfo.FrameV;
            var beams = frameManager.Frame.MiddleStudManager?.Segment?.GetAllBeams(frameManager.FrameHost.Document) ?? new List<FamilyInstance>();
            MiddleStudBoxes = beams
                .Where(beam => beam.GetLocationCurveLine() != null)
                .Select(beam => new OrientedBoundingBoxFromElements(frameVectors.Normal, frameVectors.LeftToRight, frameVectors.BottomToTop, new List<FamilyInstance> { beam }))
                .ToList();
        }

        /// <summary>
        /// The boxes of the openings with the real width of their members; they and the boxes of
        /// each king and trimmer stud become the zones that the frame's members are kept out of.
        /// </summary>
        public static List<OrientedXYZBox> GetRealOpeningBoxesAndSetProtectionBounds(WallFramingManager frameManager)
        {
            var doc = frameManager.FrameHost.Document;
            var realOpeningBoxes = GetRealOpeningBoxes(frameManager);
            var kingsAndTrimmers = LimiitingFrameBoxesUtils.GetBoxes(frameManager.Frame, doc, OpeningSideStuds);
            frameManager.ProtectionBounds.SetOpeningElementBoxes(realOpeningBoxes, kingsAndTrimmers, kingsAndTrimmers);
            frameManager.ProtectionBounds.SetVerticalBlockBoxes(frameManager.Frame, doc);
            return realOpeningBoxes;
        }

        /// <summary>
        /// The frame's opening boxes, an opening's box replaced by its real box where one is given.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxes(WallFramingManager frameManager, List<OrientedXYZBox> realOpeningBoxes)
        {
            return frameManager.GetOpeningBoxes(true)
                .Select(box => realOpeningBoxes?.FirstOrDefault(real => box.OpeningUID != null && real.OpeningUID == box.OpeningUID) ?? box)
                .ToList();
        }

        public static List<OrientedXYZBox> GetRealOpeningBoxes(WallFramingManager frameManager)
        {
            return OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document, false, true, true, false, null);
        }

        /// <summary>
        /// The boxes of the openings and of the additional elements at their real height; whether
        /// any additional element gave a box is given out.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesRealHeight(WallFramingManager frameManager, out bool hasAdditionalOpeningBoxes)
        {
            var boxes = OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document, true, true, true, true, null);
            hasAdditionalOpeningBoxes = boxes.Any(x => string.IsNullOrEmpty(x.OpeningUID) && !string.IsNullOrEmpty(x.ElemenUid));
            return boxes;
        }

        /// <summary>
        /// The boxes of the openings themselves, without their members' width or height.
        /// </summary>
        public static List<OrientedXYZBox> GetOpeningBoxesNoHeightWidth(WallFramingManager frameManager)
        {
            return OrientedXyzBoxUtils.GetOpeningBoxes(frameManager.Frame, frameManager.FrameHost.Document, false, false, true, false, null);
        }
    }
}
