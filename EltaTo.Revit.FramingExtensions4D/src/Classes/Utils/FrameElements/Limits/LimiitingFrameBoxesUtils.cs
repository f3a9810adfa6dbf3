using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits
{
    /// <summary>
    /// Boxes around the members of a frame that other members placed in it must stay clear of, one
    /// box a member, measured along the frame's normal, start-to-end and bottom-to-top directions.
    /// </summary>
    public static class LimiitingFrameBoxesUtils
    {
        private static readonly List<StudType> Plates = new List<StudType>
        {
            StudType.TopStud, StudType.BottomStud, StudType.TopCover, StudType.BottomPad
        };

        public static List<OrientedBoundingBoxFromElements> GetBoxes(TotalFrame frame, Document doc, List<StudType> studTypes)
        {
            var frameVectors = frame?.CommonWallFrameInfo?.FrameV;
            if (frameVectors == null)
            {
                return new List<OrientedBoundingBoxFromElements>();
            }

            XYZ startToEnd = frame.CommonWallFrameInfo.StartToEndDirection?.GetXYZ() ?? frameVectors.LeftToRight;
            return frame.GetBeams(doc, studTypes)
                .Where(beam => beam.GetLocationCurveLine() != null)
                .Select(beam => new OrientedBoundingBoxFromElements(frameVectors.Normal, startToEnd, frameVectors.BottomToTop, new List<FamilyInstance> { beam }))
                .ToList();
        }

        /// <summary>
        /// The top and bottom plates, top covers and bottom pads, which noggings may not overlap.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantOverlapPlates(TotalFrame frame, FramingHost frameHost)
        {
            return GetBoxes(frame, frameHost?.Document, Plates);
        }

        /// <summary>
        /// What the vertical noggings (secondary vertical studs) of a manager may not overlap: the
        /// plates, the members of the frame's other vertical nogging managers and those of the
        /// further stud types given.
        /// </summary>
        public static List<OrientedBoundingBoxFromElements> GetProtectionBoxesCantSecondaryVerticalStud(NoggingsManager manager, TotalFrame frame,
            FramingHost frameHost, List<StudType> furtherStudTypes)
        {
            var boxes = GetBoxes(frame, frameHost?.Document, Plates.Concat(furtherStudTypes ?? new List<StudType>()).Distinct().ToList());
            var frameVectors = frame?.CommonWallFrameInfo?.FrameV;
            if (frameVectors == null || frameHost?.Document == null)
            {
                return boxes;
            }

            XYZ startToEnd = frame.CommonWallFrameInfo.StartToEndDirection?.GetXYZ() ?? frameVectors.LeftToRight;
            var others = (frame.VerticalNoggingManagers?.Managers ?? new List<NoggingsManager>()).Where(x => x != null && !ReferenceEquals(x, manager));
            boxes.AddRange(others.SelectMany(x => x.GetAllBeams(frameHost.Document))
                .Where(beam => beam.GetLocationCurveLine() != null)
                .Select(beam => new OrientedBoundingBoxFromElements(frameVectors.Normal, startToEnd, frameVectors.BottomToTop, new List<FamilyInstance> { beam })));
            return boxes;
        }
    }
}
