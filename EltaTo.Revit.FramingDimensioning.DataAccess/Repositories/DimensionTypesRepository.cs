using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Model;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The dimension types of the provided document, as items with the element id as id.
    /// </summary>
    public class DimensionTypesRepository : IDimensionTypesRepository
    {
        private readonly IProvider<Document> _documentProvider;

        public DimensionTypesRepository(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        public List<DisplayModel> Get()
        {
            return GetTypes().Select(t => new DisplayModel(t.Id.ToString(), t.Name)).ToList();
        }

        public Maybe<DisplayModel> Get(string id)
        {
            return Maybe<DisplayModel>.Some(Get().FirstOrDefault(m => m.Id == id));
        }

        /// <summary>
        /// Null when the id names no dimension type of the document.
        /// </summary>
        public DimensionType GetDimensionType(string id)
        {
            return GetTypes().FirstOrDefault(t => t.Id.ToString() == id);
        }

        private IEnumerable<DimensionType> GetTypes()
        {
            return new FilteredElementCollector(_documentProvider.Provide())
                .OfClass(typeof(DimensionType))
                .Cast<DimensionType>();
        }
    }
}
