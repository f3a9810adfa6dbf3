using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Filtering.FiltersBy;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// The parameters that rules may filter the elements of a category by: those of the
    /// category's elements (and of their types) in the documents searched, each once. The
    /// parameters of a category are read once and kept.
    /// </summary>
    public class SmartDimensionsAvailableParametersProvider : ISmartDimensionsAvailableParameterFilters
    {
        private readonly List<Document> _documents;
        private readonly Dictionary<long, List<IFilterBy<Element, Parameter, object>>> _byCategory = new Dictionary<long, List<IFilterBy<Element, Parameter, object>>>();

        private SmartDimensionsAvailableParametersProvider(IEnumerable<Document> documents)
        {
            _documents = documents.Where(d => d != null).Distinct().ToList();
        }

        /// <summary>
        /// Searches the document alone.
        /// </summary>
        public static SmartDimensionsAvailableParametersProvider Create(Document document)
        {
            return new SmartDimensionsAvailableParametersProvider(new[] { document });
        }

        /// <summary>
        /// Searches the documents linked into the document whose file names are given, and the
        /// document itself only when it is chosen too.
        /// </summary>
        public static SmartDimensionsAvailableParametersProvider CreateForCustomDocuments(Document document, string[] linkedFileNames, bool withDocument)
        {
            var linked = new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Select(l => l.GetLinkDocument())
                .Where(d => d != null && (linkedFileNames ?? new string[0]).Contains(Path.GetFileName(d.PathName)));
            return new SmartDimensionsAvailableParametersProvider((withDocument ? new[] { document } : new Document[0]).Concat(linked));
        }

        public IEnumerable<IFilterBy<Element, Parameter, object>> GetForCatagory(long category)
        {
            if (!_byCategory.TryGetValue(category, out var filters))
            {
                var elements = _documents
                    .SelectMany(d => new FilteredElementCollector(d).WhereElementIsNotElementType())
                    .Where(e => e.Category != null && e.Category.Id.Value == category)
                    .Select(e => (IBimElement)new BimElement(e, null));
                filters = new ParamInfosByElementsProvider(new DocumentContainer()).Provide(elements)
                    .Select(p => (IFilterBy<Element, Parameter, object>)new ParamInfoFilterBy(p))
                    .ToList();
                _byCategory[category] = filters;
            }

            return filters;
        }
    }
}
