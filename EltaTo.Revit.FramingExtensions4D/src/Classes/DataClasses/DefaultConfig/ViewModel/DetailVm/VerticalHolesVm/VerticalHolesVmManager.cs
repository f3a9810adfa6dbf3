using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.VerticalHolesVm
{
    /// <summary>
    /// The tabs of one kind of holes or details of a details configuration: the first for the
    /// settings themselves, one more for each of their additional tabs, captioned in order
    /// ("Details 1", "Details 2", ...).
    /// </summary>
    public class VerticalHolesVmManager
    {
        private readonly TypesFilter _typesFilter;
        private readonly ConfigurationType _ct;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamCache;
        private readonly bool _isDetails;
        private readonly string _caption;

        public VerticalHolesVmManager(VerticalHolesInfo settings, TypesFilter typesFilter, ConfigurationType ct, Document doc,
            BeamTypesCahce beamCache, bool isDetails, string caption)
        {
            _typesFilter = typesFilter;
            _ct = ct;
            _doc = doc;
            _beamCache = beamCache;
            _isDetails = isDetails;
            _caption = caption;

            var tabs = new List<VerticalHolesInfo> { settings };
            tabs.AddRange(settings.AdditionalTabs);
            foreach (var tab in tabs)
            {
                var vm = CreateVm(tab);
                CreateRuleParameters(vm);
                ViewModels.Add(vm);
            }

            UpdateNames();
        }

        public List<VerticalHolesInfoVM> ViewModels { get; } = new List<VerticalHolesInfoVM>();

        /// <summary>
        /// The tab of one settings; a tab of details shows the rules of details, whatever kind
        /// the manager keeps.
        /// </summary>
        public VerticalHolesInfoVM CreateVm(VerticalHolesInfo settings, bool isDetails = false)
        {
            return new VerticalHolesInfoVM(settings, _typesFilter, _ct, isDetails || _isDetails);
        }

        public void CreateRuleParameters(VerticalHolesInfoVM vm)
        {
            vm.CreateRuleParameters(_doc, _beamCache);
        }

        public void UpdateNames()
        {
            UpdateNames(_caption);
        }

        public void UpdateNames(string caption)
        {
            for (int i = 0; i < ViewModels.Count; i++)
            {
                ViewModels[i].DisplayName = caption + " " + (i + 1);
            }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            ViewModels.ForEach(vm => vm.UpdateFromRuleParameters(doc));
        }
    }
}
