/*
 * View model behind the numbering setup tabs. It wraps a NumberingSetupConfiguration and builds
 * one child view model for each part of it: four sort mark selectors, the sort and numbering list
 * and the sort mark link. Each sort mark selector gets a combobox list read from the sort mark
 * configuration repository at the path held by the link, for its own Revit category. The lists are
 * rebuilt at construction and whenever SortMarkConfigurationsPathChangedEvent is published on the
 * shared aggregator. Each rebuild publishes whether any real configuration was found.
 */
using Ac.Mui;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class NumberingSetupConfigurationVm
    {
        private NumberingSetupConfiguration _model;

        public NumberingSetupConfiguration Model
        {
            get => _model;
            set => _model = value;
        }

        public SortElementsBySortMarkConfigurationVm SortStrFamings { get; set; }
        public SortElementsBySortMarkConfigurationVm SortStrConnections { get; set; }
        public SortElementsBySortMarkConfigurationVm SortFrameHosts { get; set; }
        public SortElementsBySortMarkConfigurationVm SortParts { get; set; }
        public SortAndNumberingConfigurationVm SortAndNumbering { get; set; }
        public SortMarkLinkVm LinkToSortMark { get; set; }

        private readonly Document _doc;
        private IEventAggregator _eventAggregator;

        public NumberingSetupConfigurationVm(NumberingSetupConfiguration model, Document doc, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _doc = doc;
            _model = model;

            SortStrFamings = new SortElementsBySortMarkConfigurationVm(_model.SortStrFamings);
            SortStrConnections = new SortElementsBySortMarkConfigurationVm(_model.SortStrConnections);
            SortFrameHosts = new SortElementsBySortMarkConfigurationVm(_model.SortFrameHosts);
            SortParts = new SortElementsBySortMarkConfigurationVm(_model.SortParts);
            SortParts.GroupBoxHeaderDisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostPartsSortMark");
            SortAndNumbering = new SortAndNumberingConfigurationVm(_model.SortAndNumbering);
            // The link view model receives the same aggregator, so it shares this window's events.
            LinkToSortMark = new SortMarkLinkVm(_model.LinkToSortMark, eventAggregator);
            
            SortMarkConfigurationsPathChanged();

            // Unsubscribing before subscribing keeps the handler registered at most once on this
            // aggregator.
            _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Unsubscribe((SortMarkConfigurationsPathChanged));
            _eventAggregator.GetEvent<SortMarkConfigurationsPathChangedEvent>().Subscribe((SortMarkConfigurationsPathChanged));
        }

        public void SortMarkConfigurationsPathChanged()
        {

            FillComboboxSource(SortStrFamings, BuiltInCategory.OST_StructuralFraming, _doc);
            FillComboboxSource(SortStrConnections, BuiltInCategory.OST_StructConnections, _doc);
            // The frame host category is not fixed; it comes from GLOBAL_STATE for the current
            // tool.
            FillComboboxSource(SortFrameHosts, GLOBAL_STATE.GetBuiltinCategoryOfTool(), _doc);
            FillComboboxSource(SortParts, BuiltInCategory.OST_Parts, _doc);

            // Each list always starts with the None entry, so a count above 1 means at least one
            // real configuration. For example, four lists of one entry each publish the none-found
            // event.
            if (SortStrFamings.ComboboxSource.Count > 1 ||
                SortStrConnections.ComboboxSource.Count > 1 ||
                SortFrameHosts.ComboboxSource.Count > 1 ||
                SortParts.ComboboxSource.Count > 1)
            {
                _eventAggregator.GetEvent<SortMarkConfigurationsSomeConfigurationsFoundEvent>().Publish();
            }
            else
                _eventAggregator.GetEvent<SortMarkConfigurationsNoneConfigurationsFoundEvent>().Publish();
        }

        /// <summary>
        /// Fills the combobox source.
        /// </summary>
        /// <param name="groupOfSortMarkConfigs">The group of sort mark configurations.</param>
        /// <param name="bic">The bic.</param>
        /// <param name="doc">The document.</param>
        private void FillComboboxSource(SortElementsBySortMarkConfigurationVm groupOfSortMarkConfigs, BuiltInCategory bic, Document doc)
        {
            groupOfSortMarkConfigs.ComboboxSource = null;

            groupOfSortMarkConfigs.ComboboxSource = GetSortMarkConfigurationsForCategory(doc, bic);
            if (groupOfSortMarkConfigs.Items.Any())
            {
                // Each item's Id is written back through its own setter after the new list is in
                // place, so whatever that setter does runs again against the new source.
                groupOfSortMarkConfigs.Items.ForEach(x=> x.Item.Id = x.Item.Id);
            }
        }

        /// <summary>
        /// Gets the sort mark configurations for category.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="bic">The bic.</param>
        /// <returns>Combobox source for sort mark selector.</returns>
        private ObservableCollection<DisplayModel> GetSortMarkConfigurationsForCategory(Document doc, BuiltInCategory bic)
        {
            var cmbSource = new ObservableCollection<DisplayModel>();
            try
            {
                // Configurations are mapped to GUID and name pairs, and any with Id "-1" are
                // dropped so they cannot clash with the None entry. The rest are sorted by name,
                // and any exception while reading leaves the list empty.
                cmbSource = new ObservableCollection<DisplayModel>(
                    new SMConfigRepository(Model.LinkToSortMark.GetPath(), Category.GetCategory(doc, bic))
                        .Configurations
                        .Select(x => new DisplayModel(x.Item.ConfigurationGUID, x.Item.ConfigurationName))
                        .Where(x => x.Id != "-1")
                        .OrderBy(x => x.Name)
                        .ToList());


            }
            catch
            {

            }

            // The None entry, Id "-1", is inserted at index 0 in every case; a repository holding
            // B and A yields None, A, B.
            cmbSource.Insert(0, new DisplayModel("-1", Localization.GetString("cNone")));
            return cmbSource;
        }



    }
}
