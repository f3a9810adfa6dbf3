using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Features
{
    /// <summary>
    /// Takes out the top and bottom cripples of openings that a ridge member runs into: the ridge
    /// stands where they would.
    /// </summary>
    public class DeleteTopBottomCrippleIfIntersectsRidge
    {
        public void Delete(FamilyInstance ridgeBeam)
        {
            Delete(new List<FamilyInstance> { ridgeBeam });
        }

        /// <summary>
        /// Deletes each top or bottom cripple of the ridges' frames that one of the ridges
        /// intersects.
        /// </summary>
        public void Delete(List<FamilyInstance> ridgeBeams)
        {
            var ridges = (ridgeBeams ?? new List<FamilyInstance>()).Where(x => x != null && x.IsValidObject).ToList();
            if (!ridges.Any())
            {
                return;
            }

            var doc = ridges[0].Document;
            doc.RegenerateDocument();
            var cripples = GetFramesOf(ridges, doc)
                .SelectMany(x => x.GetBeams(doc, new List<StudType> { StudType.TopCrippleStud, StudType.BottomCripleStud }))
                .Where(x => x != null && x.IsValidObject)
                .ToList();
            foreach (var ridge in ridges)
            {
                var filter = new ElementIntersectsElementFilter(ridge);
                foreach (var cripple in cripples.Where(x => x.IsValidObject && x.Id != ridge.Id && filter.PassesFilter(x)).ToList())
                {
                    DocumentUtils.DeleteElement(cripple);
                }
            }
        }

        private static IEnumerable<TotalFrame> GetFramesOf(List<FamilyInstance> elements, Document doc)
        {
            return elements
                .Select(x => StudInfo.GetStudInfoFromElement(x)?.GetFrameHost(doc))
                .Where(x => x != null)
                .GroupBy(x => x.UniqueId)
                .Select(x => x.First())
                .SelectMany(host => TotalFrameUtils.GetTotalFramesFromElement(host)
                    .Where(frame => elements.Any(e => frame.ContainsElement(e.UniqueId))));
        }
    }
}
