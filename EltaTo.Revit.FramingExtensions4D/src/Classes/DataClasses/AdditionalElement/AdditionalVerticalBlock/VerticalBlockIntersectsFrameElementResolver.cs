using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// Makes room for a frame's additional vertical blocks: the studs of the frame that a member
    /// of a block runs into are taken out, so the block stands in their place.
    /// </summary>
    public class VerticalBlockIntersectsFrameElementResolver
    {
        private const double Tolerance = 1e-6;

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public VerticalBlockIntersectsFrameElementResolver(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <summary>
        /// Removes the members of each stud whose box overlaps the box of a block's member (boxes
        /// that only touch are kept).
        /// </summary>
        public void Resolve()
        {
            var blockBoxes = (_frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks ?? new List<AdditionalVerticalBlock>())
                .Where(x => x?.CreatedSegment != null)
                .SelectMany(x => x.CreatedSegment.GetAllBeams(_doc))
                .Select(x => x?.get_BoundingBox(null))
                .Where(x => x != null)
                .ToList();
            if (!blockBoxes.Any())
            {
                return;
            }

            foreach (var stud in _frame.GetStudSegments())
            {
                var hit = stud.GetAllBeams(_doc)
                    .Select(x => x?.get_BoundingBox(null))
                    .Where(x => x != null)
                    .Any(box => blockBoxes.Any(block => Overlap(box, block)));
                if (hit)
                {
                    stud.RemoveAllBeams(_doc);
                }
            }
        }

        private static bool Overlap(BoundingBoxXYZ a, BoundingBoxXYZ b)
        {
            return a.Min.X < b.Max.X - Tolerance && b.Min.X < a.Max.X - Tolerance
                   && a.Min.Y < b.Max.Y - Tolerance && b.Min.Y < a.Max.Y - Tolerance
                   && a.Min.Z < b.Max.Z - Tolerance && b.Min.Z < a.Max.Z - Tolerance;
        }
    }
}
