using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    /// <summary>
    /// The beams of a frame by the kind of member they are.
    /// </summary>
    public static class FrameElementsExtensions
    {
        /// <summary>
        /// The beams of the segments of the given kinds, with the brace groups for
        /// BracingGroupStud and, as the options ask, the copied and added elements.
        /// </summary>
        public static List<FamilyInstance> GetBeams(this TotalFrame frame, Document doc, List<StudType> studTypes, FrameBeamsOptions options = null)
        {
            if (frame == null || studTypes == null)
            {
                return new List<FamilyInstance>();
            }

            var segments = frame.GetSegmentsWithStudType().Where(x => studTypes.Contains(x.Value)).Select(x => x.Key).Distinct();
            var result = TotalFrame.GetBeams(segments, doc);
            if (studTypes.Contains(StudType.BracingGroupStud))
            {
                result.AddRange(frame.GetBracingGroupBeams(doc));
            }

            if (options?.IncludeExternalElements == true && frame.ExternalAdditionalFrameElements != null)
            {
                result.AddRange(frame.ExternalAdditionalFrameElements.GetAllBeams(doc, studTypes));
            }

            return result.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        public static List<FamilyInstance> GetStudBeams(this TotalFrame frame, Document doc)
        {
            return frame.GetBeams(doc, new List<StudType> { StudType.VerticalStud });
        }

        /// <summary>
        /// Stud beams on the start side of the frame's centre (the top profile centre point).
        /// </summary>
        public static List<FamilyInstance> GetLeftStuds(this TotalFrame frame, Document doc)
        {
            return GetStudsOnSide(frame, doc, true);
        }

        /// <summary>
        /// Stud beams on the end side of the frame's centre.
        /// </summary>
        public static List<FamilyInstance> GetRightStuds(this TotalFrame frame, Document doc)
        {
            return GetStudsOnSide(frame, doc, false);
        }

        private static List<FamilyInstance> GetStudsOnSide(TotalFrame frame, Document doc, bool left)
        {
            var studs = frame.GetStudBeams(doc);
            var center = frame.CommonWallFrameInfo?.TopProfileCenterPoint?.GetXYZ();
            var leftToRight = frame.CommonWallFrameInfo?.FrameV?.LeftToRight;
            if (center == null || leftToRight == null)
            {
                return left ? studs : new List<FamilyInstance>();
            }

            var centerPosition = center.DotProduct(leftToRight);
            return studs.Where(x =>
            {
                var curve = (x.Location as LocationCurve)?.Curve;
                if (curve == null)
                {
                    return false;
                }

                var position = ((curve.GetEndPoint(0) + curve.GetEndPoint(1)) / 2).DotProduct(leftToRight);
                return left ? position <= centerPosition : position > centerPosition;
            }).ToList();
        }

        public static List<FamilyInstance> GetAllTopBottomPlateBeams(this TotalFrame frame, Document doc)
        {
            var result = frame.GetAllTopPlateBeams(doc, true);
            result.AddRange(frame.GetAllBottomPlateBeams(doc, true));
            return result;
        }
    }
}
