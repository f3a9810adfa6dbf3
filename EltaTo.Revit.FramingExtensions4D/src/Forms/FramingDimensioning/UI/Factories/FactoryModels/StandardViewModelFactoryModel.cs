/*
 * Bundles a measure rule wrapper and two DisplayModel repositories into one argument object, so a
 * factory that takes a single model can receive all three inputs.
 */
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.FactoryModels
{
    public class StandardViewModelFactoryModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StandardViewModelFactoryModel"/> class.
        /// </summary>
        public StandardViewModelFactoryModel(MeasureRuleWrapper measureRule,
            IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
            IGetRepositoryWithMaybe<DisplayModel> dimensionVisibilityRepository)
        {
            // Arguments are stored as given with no null checks, so a null shows up only when a
            // consumer reads the property.
            MeasureRule = measureRule;
            DimensionTypesRepository = dimensionTypesRepository;
            DimensionVisibilityRepository = dimensionVisibilityRepository;
        }

        /// <summary>
        /// The private setters leave the bundle read-only to callers once it is constructed.
        /// </summary>
        public MeasureRuleWrapper MeasureRule { get; private set; }

        public IGetRepositoryWithMaybe<DisplayModel> DimensionTypesRepository { get; private set; }
        public IGetRepositoryWithMaybe<DisplayModel> DimensionVisibilityRepository { get; private set; }
    }
}
