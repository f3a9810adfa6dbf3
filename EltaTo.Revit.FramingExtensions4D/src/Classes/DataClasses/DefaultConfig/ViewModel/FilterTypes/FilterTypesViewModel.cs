/*
 * Builds and saves the editable rows of a types filter. FilterTypesViewModel turns one persisted
 * filter condition into a view model and restores its selected filter, criteria, search term and
 * boolean operation. Its list of available filters comes either from type parameters or from a
 * supplied list. FilterTypesVm creates one such row per entry of its TypesFilter, in the same
 * order, and adds bracket labels and a command button. UpdateRuleParameters later writes the rows
 * back into the TypesFilter entries by that same position, so both methods rely on the row order
 * staying as created.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    using Revit.FramingExtensions4D.Forms.RP;
    using Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
    using Revit.FramingExtensions4D.Classes.Mark;
    using EltaTo.Common.Filtering.Model;
    using EltaTo.Common.Filtering.Interfaces;
    using EltaTo.BimCore.Filtering.FiltersBy;
    using System.Windows;
    using Autodesk.Revit.UI;
    using System.Collections.Generic;
    using System.Linq;
    using System;
    using System.Xml.Serialization;
    using Revit.FramingExtensions4D.Forms;
    using Autodesk.Revit.DB;
    using Revit.FramingExtensions4D.Classes.DataClasses;
    using System.Text;
    using Wpf.Extensions.ObservableCollections;
    using Classes.Utils;
    using EltaTo.CommonControls.Filtering.Implementations.Persistance;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
    using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
    using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using Ac.Mui;

    public class FilterTypesViewModel : FilterVmModel<Element, Parameter, object>
    {


 

        public FilterTypesViewModel()
        { }

        /// <summary>
        /// Fills the filter list from the given type parameters and then restores the persisted
        /// condition. The empty filter is set as current first, but FillFilterFields replaces it
        /// with the filter whose Guid matches the persisted one.
        /// </summary>
        public static FilterTypesViewModel GetDemoModel(Document doc, List<Parameter> allTypeParameters, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
        {
            var viewModel = new FilterTypesViewModel();
            var defaultFilterBy = new EmptyFilterBy<Element, Parameter>();

            // Added before ProvideParameterFilters so that it is part of the list that method
            // sorts by name.
            viewModel.AvailableFilters.Add(defaultFilterBy);

            ProvideParameterFilters(viewModel, doc, allTypeParameters);

            viewModel.CurrentFilter = defaultFilterBy;


            FillFilterFields(viewModel, filter, booleanOperationIsVisible);






            return viewModel;
        }
        /// <summary>
        /// Uses the supplied filter list instead of building one from parameters; the empty filter
        /// is added after that list is assigned.
        /// </summary>
        public static FilterTypesViewModel GetFilterModel(List<IFilterBy<Element, Parameter, object>> availableFilters, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
        {
            var viewModel = new FilterTypesViewModel();
            var defaultFilterBy = new EmptyFilterBy<Element, Parameter>();

            viewModel.AvailableFilters = availableFilters;
            viewModel.AvailableFilters.Add(defaultFilterBy);

            viewModel.CurrentFilter = defaultFilterBy;


            FillFilterFields(viewModel, filter, booleanOperationIsVisible);






            return viewModel;
        }


        public static void FillFilterFields(FilterTypesViewModel demoModel, PersistedFilterWithBooleanOperation filter, bool booleanOperationIsVisible)
        {
            // Find yields null when no Guid matches, so CurrentFilter and CurrentCriteria can end
            // up null here.
            demoModel.CurrentFilter = demoModel.AvailableFilters.Find(x => x.Guid == filter.FilterByGuid);
            demoModel.CurrentCriteria = demoModel.AvailableCriterias.Find(x => x.Guid == filter.FilterCriteriaGuid);

            var searchTerm = filter.Criteria;
            // When an API value was stored it wins over the plain Criteria text. Because the
            // null-conditional chain stops at a missing filter or converter, searchTerm then
            // becomes null rather than falling back to Criteria.
            if (filter.CriteriaApi != null)
            {
                searchTerm = demoModel.CurrentFilter?.CriteriaValueConverterFromApi?.Convert(filter.CriteriaApi, true).ToString();
            }

            demoModel.CurrentSearchTerm = searchTerm;
            demoModel.CurrentBooleanOperation = filter.BooleanOperation;
            // Visibility is only collapsed here and never set back, so a visible operation keeps
            // the view model's own setting.
            if (!booleanOperationIsVisible)
            {
                demoModel.BooleanOperationVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Adds one filter per type parameter that ElementFilterByFactory accepts. It then replaces
        /// AvailableFilters with a list ordered by Name, so an empty filter added earlier moves to
        /// its alphabetical place.
        /// </summary>
        public static void ProvideParameterFilters(FilterVmModel<Element, Parameter, object> viewModel, Document doc, List<Parameter> allTypeParameters)
        {

            foreach (var typeParameter in allTypeParameters)
            {
                var valid = ElementFilterByFactory.IsValidParameterForFiltering(typeParameter);
                if (!valid)
                {
                    continue;
                }
                viewModel.AvailableFilters.Add(ElementFilterByFactory.GetParameterFilter(typeParameter, doc, false));
            }
            viewModel.AvailableFilters = viewModel.AvailableFilters.OrderBy(x => x.Name).ToList();

        }
    }


    /// <summary>
    /// Rule parameter provider that shows the conditions of a TypesFilter as rows and stores edits
    /// back into that same TypesFilter.
    /// </summary>
    public class FilterTypesVm : RuleParameterProviderBase
    {


        
        /// <summary>
        /// Callback run after the rows are saved so the owner can rebind; when it is null, the
        /// refresh button does nothing.
        /// </summary>
        private Action _refreshConfigBinding;
      


        private Document _doc;
        private CustomConnectionBase _customConnection;
        private readonly TypesFilter _typesFilter;

        /// <summary>
        /// Excluded from XML serialization; the persisted state lives in the TypesFilter, not in
        /// these rows.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set => _ruleParameters = value;
        }




        #region Fields


    


        private bool _isInstanceConfiguration = true;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();


        #endregion


        public FilterTypesVm(TypesFilter typesFilter, Action refreshConfigBinding)
          : base(null)
        {
            _refreshConfigBinding = refreshConfigBinding;
            _typesFilter = typesFilter;
            TAG = "CustomHeaderSill";
            DisplayName = "Types Filter";

            StudsType = StudType.INVALID;
        }
        #region Basic Override

        
        /// <summary>
        /// Adds one row per persisted filter, named with a fixed prefix and its index, which
        /// UpdateRuleParameters uses to find them again. Name is assigned before i++ runs and the
        /// visibility argument is evaluated after it. So with three filters the rows are named 0, 1
        /// and 2, and only the last hides its boolean operation. Any exception is swallowed, and
        /// rows added before it stay.
        /// </summary>
        public void CreateCustomJoinRuleParameters(Document doc, BeamTypesCahce beamCache, bool isModifyFrame = false)
        {
            try
            {
                int i = 0;
                var allParameters = beamCache.GetAllTypeParameters();
                foreach (var f in _typesFilter.Filters)
                {
                    RuleParameters.Add(new RuleParameterExtended() { Name = "filterTypesRulesExtended" + i++, ValueObject = FilterTypesViewModel.GetDemoModel(doc, allParameters, f, _typesFilter.Filters.Count != i), ReadOnly = isModifyFrame });

                    // After the first row, an empty rule and an opening bracket are inserted so
                    // the following conditions read as a group.
                    if (i == 1)
                    {
                        RuleParameters.Add(BottomPlateFrameInfoSingle.GetEmptyRule(GroupName));
                        RuleParameters.Add(RuleParameterExtended.CreateLabelTextParameter("roundBracketOpen", "("));
                    }
                     
                    // The closing bracket follows the third row only; with fewer than three
                    // filters it is not added.
                    if (i == 3)
                    {
                            RuleParameters.Add(RuleParameterExtended.CreateLabelTextParameter("roundBracketClose", ")"));
                    }

                }


                // Button row whose command can always execute; clicking it saves the rows and then
                // triggers the refresh callback.
                var refreshVisibility =  new RuleParameterExtendedWithCommand()
                {
                    Name = "pickElementToOffsetFrom", Command = new EltaTo.Wpf.Extensions.Base.RelayCommandWithRS((param) =>
                    {
                        RefreshTypesInComboboxClicked();
                    }, (param) => true), CommandCaption =Ac.Mui.Localization.GetString("labelActivateTypesFilter"), ReadOnly = isModifyFrame
                };
                RuleParameters.Add(refreshVisibility);


            }
            catch
            {
            }
           
        }

        private void RefreshTypesInComboboxClicked()
        {
            // Saving happens only when a callback exists, and before the callback runs, so the
            // rebinding sees the updated TypesFilter.
            if (_refreshConfigBinding != null)
            {
                UpdateRuleParameters();
               _refreshConfigBinding.Invoke();
            }
        }

     

        /// <summary>
        /// Copies each prefixed row back to the TypesFilter entry at the same position. i advances
        /// even for a row without a FilterTypesViewModel, which keeps positions aligned. An index
        /// past the end of Filters ends the loop through the swallowed exception.
        /// </summary>
        public void UpdateRuleParameters()
        {
            try
            {
                int i = 0;
                foreach (var ruleParameter in RuleParameters.Where(x=> x.Name.StartsWith("filterTypesRulesExtended")))
                {


                    if (ruleParameter.ValueObject is FilterTypesViewModel viewModel)
                    {
                        // A null CurrentCriteria or CurrentFilter keeps the saved Guid for that field.
                        if (viewModel.CurrentCriteria != null)
                            _typesFilter.Filters[i].FilterCriteriaGuid = viewModel.CurrentCriteria.Guid;
                        if (viewModel.CurrentFilter != null)
                            _typesFilter.Filters[i].FilterByGuid = viewModel.CurrentFilter.Guid;
                        var searchTerm = viewModel.CurrentSearchTerm;

                        // A failed conversion is caught on its own, so Criteria and
                        // BooleanOperation are still saved and the previous CriteriaApi is kept. A
                        // missing converter stores null, which makes FillFilterFields fall back to
                        // Criteria on load.
                        try
                        {
                            _typesFilter.Filters[i].CriteriaApi = viewModel.CurrentFilter?.CriteriaValueConverterToApi?.Convert(searchTerm, true).ToString();
                        }
                        catch
                        {
                        }



                        _typesFilter.Filters[i].Criteria = searchTerm;
                        _typesFilter.Filters[i].BooleanOperation = viewModel.CurrentBooleanOperation;
                    }
                    i++;

                }
            }
            catch
            {
            }
        }

        #endregion

    }
}
