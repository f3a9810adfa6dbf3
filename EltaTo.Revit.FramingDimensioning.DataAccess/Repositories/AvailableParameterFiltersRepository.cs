/*
 * Gives the parameter filters that rules can use, asking the injected filters category by
 * category.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters that a rule may filter elements by, for a category; category -1 stands for
    /// every category of the document's elements, each parameter once.
    /// </summary>
    public class AvailableParameterFiltersRepository : IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>>
    {
        private readonly ISmartDimensionsAvailableParameterFilters _parameterFilters;
        private readonly Document _document;

        public AvailableParameterFiltersRepository(ISmartDimensionsAvailableParameterFilters parameterFilters, Document document)
        {
            _parameterFilters = parameterFilters;
            _document = document;
        }

        public List<IFilterBy<Element, Parameter, object>> GetForCatagory(long category)
        {
            // Any category other than -1 is passed straight to the injected filters.
            if (category != -1)
                return _parameterFilters.GetForCatagory(category).ToList();

            // Every non-type element with a category contributes its category id once. The filters
            // of all those categories are then merged, with each Guid kept once, so a filter
            // offered by both walls and floors appears once. A document with no such elements
            // gives an empty list.
            return new FilteredElementCollector(_document)
                .WhereElementIsNotElementType()
                .Where(e => e.Category != null)
                .Select(e => e.Category.Id.Value)
                .Distinct()
                .SelectMany(_parameterFilters.GetForCatagory)
                .DistinctByExt(f => f.Guid)
                .ToList();
        }
    }
}
