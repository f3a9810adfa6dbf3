/*
 * The constructor only stores the four parts it is given and builds nothing itself, so the
 * grouping and filtering sections, the repository the dimension type choices come from and the
 * event aggregator are the same instances its maker holds and may share with other view models.
 */
using EltaTo.Common.Model;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The common settings tab of a measure rule: its grouping and filtering sections and the
    /// dimension types to choose from.
    /// </summary>
    public class CommonMeasureDetailsViewModel : ViewModelBaseForDetails
    {
        public CommonMeasureDetailsViewModel(GroupingViewModel groupingViewModel, FilteringViewModel filteringViewModel,
            IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository, IEventAggregator eventAggregator)
        {
            GroupingViewModel = groupingViewModel;
            FilteringViewModel = filteringViewModel;
            DimensionTypesRepository = dimensionTypesRepository;
            EventAggregator = eventAggregator;
        }

        public GroupingViewModel GroupingViewModel { get; }

        public FilteringViewModel FilteringViewModel { get; }

        public IGetRepositoryWithMaybe<DisplayModel> DimensionTypesRepository { get; }

        public IEventAggregator EventAggregator { get; }
    }
}
