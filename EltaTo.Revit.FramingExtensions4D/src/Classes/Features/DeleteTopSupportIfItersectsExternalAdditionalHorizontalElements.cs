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
    /// Takes out the top supports of openings that an additional horizontal element runs into:
    /// the element carries what they would.
    /// </summary>
    public class DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements
    {
        /// <summary>
        /// Deletes each top support of the elements' frames that one of the elements intersects.
        /// </summary>
        public void Delete(List<FamilyInstance> additionalHorizontalElements)
        {
            DeleteIntersectedMembers(additionalHorizontalElements, new List<StudType> { StudType.TopSupportHeaderStud });
        }

        /// <summary>
        /// Deletes each member of the given kinds, in the elements' frames, that one of the
        /// elements intersects.
        /// </summary>
        internal static void DeleteIntersectedMembers(List<FamilyInstance> intersectingElements, List<StudType> memberTypes)
        {
            var elements = (intersectingElements ?? new List<FamilyInstance>()).Where(x => x != null && x.IsValidObject).ToList();
            if (!elements.Any())
            {
                return;
            }

            var doc = elements[0].Document;
            doc.RegenerateDocument();
            var members = GetFramesOf(elements, doc)
                .SelectMany(x => x.GetBeams(doc, memberTypes))
                .Where(x => x != null && x.IsValidObject)
                .ToList();
            foreach (var element in elements)
            {
                var filter = new ElementIntersectsElementFilter(element);
                foreach (var member in members.Where(x => x.IsValidObject && x.Id != element.Id && filter.PassesFilter(x)).ToList())
                {
                    DocumentUtils.DeleteElement(member);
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
