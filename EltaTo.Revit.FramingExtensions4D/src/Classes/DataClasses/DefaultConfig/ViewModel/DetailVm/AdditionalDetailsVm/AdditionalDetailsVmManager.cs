/*
 * Builds one view model per additional details tab of a details configuration. Each view model has
 * its rows made with the document, the cache and the configuration type given to the manager. The
 * tabs are numbered after the caption. UpdateNames renumbers them and UpdateFromRuleParameters
 * writes every tab back.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    /// <summary>
    /// The tabs of the additional details of a details configuration, one a tab of details, with
    /// the detail types of the document; captioned in order ("Details 1", "Details 2", ...).
    /// </summary>
    public class AdditionalDetailsVmManager
    {
        private readonly Document _doc;
        private readonly BeamTypesCahce _globalHoles;
        private readonly ConfigurationType _ct;
        private readonly string _caption;

        public AdditionalDetailsVmManager(AdditionalDetails settings, Document doc, BeamTypesCahce globalHoles,
            ConfigurationType ct, string caption)
        {
            _doc = doc;
            _globalHoles = globalHoles;
            _ct = ct;
            _caption = caption;
            // Settings without a tab list give no tabs.
            foreach (var tab in settings.AdditionalTabs ?? new List<DetailOnVerticalConfig>())
            {
                var vm = new AdditionalDetailsVM(tab, caption);
                CreateRuleParameters(vm);
                ViewModels.Add(vm);
            }

            UpdateNames();
        }

        public List<AdditionalDetailsVM> ViewModels { get; } = new List<AdditionalDetailsVM>();

        public void CreateRuleParameters(AdditionalDetailsVM vm)
        {
            // Every tab gets an empty prefix for its rows.
            vm.CreateRuleParameters(_doc, "", _globalHoles, _ct);
        }

        /// <summary>
        /// Call after adding or removing a tab. With the caption "Details" and two tabs, the names
        /// become "Details 1" and "Details 2".
        /// </summary>
        public void UpdateNames()
        {
            for (int i = 0; i < ViewModels.Count; i++)
            {
                ViewModels[i].DisplayName = _caption + " " + (i + 1);
            }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            // Tabs are written back in list order, using the document passed here rather than the
            // stored one.
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }
    }
}
