using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Model;
using EltaTo.Common.ValueProviders.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The tag types of the provided document (the types of the tag categories), as items with
    /// the element id as id.
    /// </summary>
    public class TagTypesRepository : IDimensionTypesRepository
    {
        private readonly IProvider<Document> _documentProvider;

        public TagTypesRepository(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        public List<DisplayModel> Get()
        {
            return new FilteredElementCollector(_documentProvider.Provide())
                .OfClass(typeof(FamilySymbol))
                .Where(t => t.Category != null && t.Category.IsTagCategory)
                .Select(t => new DisplayModel(t.Id.ToString(), t.Name))
                .ToList();
        }

        public Maybe<DisplayModel> Get(string id)
        {
            return Maybe<DisplayModel>.Some(Get().FirstOrDefault(m => m.Id == id));
        }
    }
}
