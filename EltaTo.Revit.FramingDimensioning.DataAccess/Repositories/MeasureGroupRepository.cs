using System.Collections.Generic;
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The dimension groups of the measure rules, read by category and id, over the parameters
    /// the rules may filter the elements of a category by; the screens hand it on to the rule
    /// view models.
    /// </summary>
    public class MeasureGroupRepository : IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>>
    {
        private readonly ISmartDimensionsAvailableParameterFilters _parameterFilters;

        public MeasureGroupRepository(ISmartDimensionsAvailableParameterFilters parameterFilters)
        {
            _parameterFilters = parameterFilters;
        }
    }
}
