using System.Collections.Generic;
using System.Linq;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters a text note may show for the elements of a category, as items with the
    /// parameter's filter id as id and its label as name.
    /// </summary>
    public class TextNoteParameterRepository : IRepositoryGetByIdGetForCategory<DisplayModel>
    {
        private readonly AvailableParameterFiltersRepository _parameterFilters;

        public TextNoteParameterRepository(AvailableParameterFiltersRepository parameterFilters)
        {
            _parameterFilters = parameterFilters;
        }

        public List<DisplayModel> GetForCatagory(long category)
        {
            return _parameterFilters.GetForCatagory(category)
                .Select(f => new DisplayModel(f.Guid, f.ToString()))
                .ToList();
        }

        /// <summary>
        /// The parameter of that id among those of every category of the document.
        /// </summary>
        public Maybe<DisplayModel> Get(string id)
        {
            return Maybe<DisplayModel>.Some(GetForCatagory(-1).FirstOrDefault(p => p.Id == id));
        }
    }
}
