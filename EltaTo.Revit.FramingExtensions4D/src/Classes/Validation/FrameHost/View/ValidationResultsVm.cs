/*
 * View model for the validation report window, wrapping the validation settings model. The
 * three-argument constructor first runs the two-argument one. That one builds a document container
 * and wall parameter filters restored from saved settings. The three-argument constructor then
 * fills the general result list, the area and compound-structure sub-view-models, and a CSV export
 * command from the results model. Selecting a result row pushes its element into the shared
 * select-in-view command, which the area view model also receives. Tab changes on the given
 * TabControl decide which report the export writes. UpdateParameters writes the three filter
 * editors back into the settings model.
 */
using EltaTo.BimCore.Filtering;
using EltaTo.BimCore.Services.ElementFilterProviders;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using EltaTo.Wpf.Extensions.Model;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.UI;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.ElementExtentions;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EltaTo.Common.Filtering.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class ValidationResultsVm : SimpleModelWrapper<PreFrameValidationSettings>
    {
        private IValidationResultBase _selectedItem;
        /// <summary>
        /// Holds the wall parameter filters built in InitFilters. It stays null if building them
        /// throws.
        /// </summary>
        public List<IFilterBy<Element, Parameter, object>> AvailableParameterFilters;

        public ObservableCollectionEx<IValidationResultBase> Items { get; set; }

        public IValidationResultBase SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                // Clearing the selection passes null, which disables the select-in-view command.
                SelectElementInViewCommand.SelectedElement = value?.Element;
            }
        }

        public ValidationSummaryInfo Summary { get; set; }
        public DocumentContainer DocHolder { get; set; }

        /// <summary>
        /// Read from global state with no change notification, so the binding sees the value
        /// current when it is read.
        /// </summary>
        public bool IsAreaValidationTabVisible
        {
            get => GLOBAL_STATE.IsRalvolixTool;
        }

        public AreaReportVm Area { get; set; }
        public CompoundStructureReportVm CompoundStructure { get; set; }
        public FilteringBy3ViewModel<Element, Parameter, object> FilterVm { get; set; }

        /// <summary>
        /// Field initializers run before the chained constructor's body, so
        /// SelectElementInViewCommand already exists when it is handed to AreaReportVm below.
        /// </summary>
        public ValidationResultsVm(PreFrameValidationSettings model, ValidationResultsModel results,
            TabControl tabControl, Document doc) : this(model, doc)
        {
            Items = new ObservableCollectionEx<IValidationResultBase>(results.ValidationResults);
            Area = new AreaReportVm(results.AreaReportItems, doc, SelectElementInViewCommand);
            CompoundStructure = new CompoundStructureReportVm(results.CompoundStructureValidationResults, doc);
            // This replaces the default export command with one that references these result lists
            // and the compound-structure view model.
            ExportToCsvCommand = new ExportToCSVCommand()
            {
                AreaItems = results.AreaReportItems,
                ValidationItems = results.ValidationResults,
                Doc = doc,
                CompoundStructure = CompoundStructure
            };

            // The handler keeps this view model reachable for as long as the tab control lives.
            tabControl.SelectionChanged += TabControlOnSelectionChanged;
        }

        private void TabControlOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tabControl = sender as TabControl;
            if (tabControl != null)
            {
                // Tab index 1 exports the area report, and index 2 exports the compound-structure
                // report and shows the type-properties action. Any other index, such as 0, sets
                // all three flags false.
                ExportToCsvCommand.ExportArea = tabControl.SelectedIndex == 1;
                ExportToCsvCommand.ExportCompoundStructure = tabControl.SelectedIndex == 2;
                CompoundStructure.IsOpenTypePropertiesVisible = tabControl.SelectedIndex == 2;
            }
        }

        public ExportToCSVCommand ExportToCsvCommand { get; set; } = new ExportToCSVCommand();
        public SelectElementInViewCommand SelectElementInViewCommand { get; set; } = new SelectElementInViewCommand();

        public ValidationResultsVm(PreFrameValidationSettings model, Document doc) : base(model)
        {
            DocHolder = new DocumentContainer(new UIApplication(doc.Application), false, true);
            InitFilters();
        }

        /// <summary>
        /// Collects filterable parameters from elements in the wall category. It then restores the
        /// three filter editors from settings slots 0 to 2, so those slots must exist. Any
        /// exception is swallowed, which can leave FilterVm null or only partly restored.
        /// </summary>
        private void InitFilters()
        {
            try
            {
                var filterStrategy =
                    new AvailableFiltersByParamInfoFromCategoriesProvider(DocHolder,
                        new CategoryNotTypeElementsFilterProvider(), new EmptyFilter<Element>());
                AvailableParameterFilters =
                    filterStrategy.Provide(new List<BuiltInCategory> { BuiltInCategory.OST_Walls });
                FilterVm = FilteringBy3ViewModel<Element, Parameter, object>.ConstructFilteringViewModel(AvailableParameterFilters);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterVm.Filter1, Model.HostSettings.Filter.Filters[0]);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterVm.Filter2, Model.HostSettings.Filter.Filters[1]);
                PersitedFilterWithBooleanOperationManager<Element, Parameter>.SetValuesByConfig(FilterVm.Filter3, Model.HostSettings.Filter.Filters[2]);
                // The first filter's boolean-operation control is collapsed, and the other two
                // keep theirs.
                FilterVm.Filter1.BooleanOperationVisibility = Visibility.Collapsed;
            }
            catch
            {
                // ignore
            }
        }


        /// <summary>
        /// Writes the editors back to the same three slots that InitFilters reads. If an exception
        /// occurs partway, such as a null FilterVm, the earlier slots keep their new values and the
        /// later ones keep their old values.
        /// </summary>
        public void UpdateParameters()
        {
            try
            {
                Model.HostSettings.Filter.Filters[0] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterVm.Filter1);
                Model.HostSettings.Filter.Filters[1] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterVm.Filter2);
                Model.HostSettings.Filter.Filters[2] = PersitedFilterWithBooleanOperationManager<Element, Parameter>.Convert(FilterVm.Filter3);
            }
            catch
            {
                // ignore
            }
        }
    }
}
