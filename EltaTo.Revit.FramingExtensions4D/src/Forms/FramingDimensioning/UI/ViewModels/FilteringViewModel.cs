/*
 * Connects a category selector for filter parameters to the host filter in a measure's common
 * details. ChangeFilteringConfig must be called before use: it creates a fresh event aggregator,
 * builds the category combo box view model on it and subscribes to category changes. On a category
 * change, the filters for that category are fetched, with category -1 as a fallback when none
 * exist. A new filter set view model is built from them and the stored host filter, and it becomes
 * the single entry of the details' Filters list.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    using System;
    using System.Linq;
    using Autodesk.Revit.DB;

    using Prism.Events;

    using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
    using EltaTo.Common.Filtering.Interfaces;
    using EltaTo.Repository.Repositories.Interfaces;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
    
    public class FilteringViewModel : ViewModelBaseForDetails
    {
        #region Fields

        private IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> _availableParameterFiltersRepository;
        private CommonMeasureDetailsWrapper _commonMeasureDetails;

        #endregion
        #region VMs

        public FilterParametersCategoryComboboxVm FilterParametersCategoryComboboxVm { get; set; }

        #endregion
        #region Private fiels
        /// <summary>
        /// Replaced on every ChangeFilteringConfig call. Each new combo box and its subscription
        /// share a private aggregator that no earlier combo box publishes to.
        /// </summary>
        private IEventAggregator _eventAggregator = new EventAggregator();

        #endregion

        #region Constructor

        public FilteringViewModel()
        {
            
        }

        #endregion

        #region PublicMethods

        /// <summary>
        /// The repository, combo box and details are all replaced together, so a category change
        /// always acts on the most recently supplied details.
        /// </summary>
        public void ChangeFilteringConfig(
            IRepositoryGetForCategory<IFilterBy<Element, Parameter, object>> availableParameterFiltersRepository,
            MeasureRule rule,
            CommonMeasureDetailsWrapper commonMeasureDetails)
        {
            _eventAggregator = new EventAggregator();
            _availableParameterFiltersRepository = availableParameterFiltersRepository;
            FilterParametersCategoryComboboxVm = new FilterParametersCategoryComboboxVm(rule, _eventAggregator);
            _eventAggregator.GetEvent<CategoriesForParametersChangedEvent>().Subscribe(CategoriesForParametersChangedEvent);
            _commonMeasureDetails = commonMeasureDetails;
        }

        #endregion

        private void CategoriesForParametersChangedEvent()
        {
          
            // Exceptions from the lookup or rebuild are caught and discarded, so a failure leaves
            // the details with whatever was assigned before it.
            try
            {
        
                // The combo box's current item is cast to int and used as the category id for the
                // lookup.
                var availableFilters = _availableParameterFiltersRepository.GetForCatagory((int)FilterParametersCategoryComboboxVm.CurrentItem);
                if (!availableFilters.Any())
                {
                    // When the selected category yields no filters, the query is repeated with -1.
                    availableFilters = _availableParameterFiltersRepository.GetForCatagory(-1);
                }
                // The new filter set starts from the host filter stored on the underlying model.
                _commonMeasureDetails.FilterSetVm = FilterSetViewModel<Element, Parameter, object>.ConstructFilteringViewModel(availableFilters, _commonMeasureDetails.Model.HostFilter);
                // Filters is replaced by a new one-element list holding the same view model as
                // FilterSetVm.
                _commonMeasureDetails.Filters = new System.Collections.Generic.List<FilterSetViewModel<Element, Parameter, object>>(){_commonMeasureDetails.FilterSetVm};
                _commonMeasureDetails.HostFilter = _commonMeasureDetails.HostFilter;

            }
            catch
            {
            }


        }

    }
}
