using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Cuts between the members of a frame: a member is cut by the members whose boxes it
    /// reaches, once, and a bridging member (brace, nogging, block) and the members it crosses
    /// cut each other as its cut type says.
    /// </summary>
    public static class TotalFrameCutUtils
    {
        private const string CopingDistanceParameterName = "Coping Distance";

        /// <summary>
        /// Each member to be cut is cut by every cutting member whose box overlaps its own; a
        /// member never cuts itself and a cut made before is not made again.
        /// </summary>
        public static void CutOverlapping(Document doc, IEnumerable<FamilyInstance> toBeCut, IEnumerable<FamilyInstance> cutting, double margin = 0.0)
        {
            var cuttingList = (cutting ?? Enumerable.Empty<FamilyInstance>()).Where(x => x != null).ToList();
            foreach (var beam in (toBeCut ?? Enumerable.Empty<FamilyInstance>()).Where(x => x != null))
            {
                foreach (var cutter in cuttingList)
                {
                    if (AreBoxesOverlapping(beam, cutter, margin))
                    {
                        Cut(doc, beam, cutter);
                    }
                }
            }
        }

        /// <summary>
        /// The bridging member and the other members it reaches cut each other as the cut type
        /// says; NoCut leaves them as they are.
        /// </summary>
        public static void CutByType(Document doc, FamilyInstance bridging, IEnumerable<FamilyInstance> others, BridgingCutType cutType, double margin = 0.0)
        {
            if (bridging == null || cutType == BridgingCutType.NoCut)
            {
                return;
            }

            foreach (var other in (others ?? Enumerable.Empty<FamilyInstance>()).Where(x => x != null && AreBoxesOverlapping(bridging, x, margin)))
            {
                if (cutType == BridgingCutType.BridgingElementCutsOtherElements)
                {
                    Cut(doc, other, bridging);
                }
                else
                {
                    Cut(doc, bridging, other);
                }
            }
        }

        /// <summary>
        /// Cuts a brace into the frame: the brace keeps the coping distance; the studs and
        /// noggings it reaches within the search distance and the brace cut each other as its
        /// settings say; the braces placed before cut it where it crosses them, and with its
        /// settings asking so it cuts the top and bottom plates it reaches.
        /// </summary>
        public static void CopeBracingWithSearch(Document doc, FamilyInstance brace, double copingDistance, double searchDistance,
            BracingInfo braceSettings, TotalFrame frame, List<FamilyInstance> noggingBeams, List<FamilyInstance> bracingBeams)
        {
            if (doc == null || brace == null || frame == null)
            {
                return;
            }

            var copingParameter = brace.LookupParameter(CopingDistanceParameterName);
            if (copingParameter != null && !copingParameter.IsReadOnly)
            {
                copingParameter.Set(copingDistance);
            }

            var studCut = braceSettings?.CutType ?? BridgingCutType.BridgingElementCutsOtherElements;
            var noggingCut = braceSettings?.CutTypeNogging ?? BridgingCutType.BridgingElementCutsOtherElements;
            CutByType(doc, brace, frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc), studCut, searchDistance);
            CutByType(doc, brace, frame.GetHorizontalNoggingBeams(doc).Concat(noggingBeams ?? new List<FamilyInstance>()), noggingCut, searchDistance);
            CutOverlapping(doc, new[] { brace }, bracingBeams, searchDistance);
            if (braceSettings?.CutTopBottomPlates == true)
            {
                CutOverlapping(doc, frame.GetTopBottomPlateBeamsForCoping(doc), new[] { brace }, searchDistance);
            }
        }

        /// <summary>
        /// True when the boxes of the two elements, grown by the margin, overlap.
        /// </summary>
        public static bool AreBoxesOverlapping(Element first, Element second, double margin = 0.0)
        {
            var a = first?.get_BoundingBox(null);
            var b = second?.get_BoundingBox(null);
            if (a == null || b == null)
            {
                return false;
            }

            return a.Min.X <= b.Max.X + margin && b.Min.X <= a.Max.X + margin
                   && a.Min.Y <= b.Max.Y + margin && b.Min.Y <= a.Max.Y + margin
                   && a.Min.Z <= b.Max.Z + margin && b.Min.Z <= a.Max.Z + margin;
        }

        private static void Cut(Document doc, FamilyInstance toBeCut, FamilyInstance cutting)
        {
            if (toBeCut.Id == cutting.Id || SolidSolidCutUtils.GetCuttingSolids(toBeCut).Contains(cutting.Id))
            {
                return;
            }

            SolidSolidCutUtils.AddCutBetweenSolids(doc, toBeCut, cutting);
        }
    }
}
