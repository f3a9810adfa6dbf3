/*
 * Tree window view model for the numbering setup. It wraps one NumberingSetupConfiguration in a
 * configuration view model and exposes it through a single tree node with three tabs. The node and
 * every tab share the same view model as Data, so edits on any tab act on one object.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;
using NumberingSetupConfigurationVm = EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel.NumberingSetupConfigurationVm;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupTreeWindowVm : TreeWindowVM
    {
        public NumberingSetupConfigurationVm SAS { get; set; }
        public NumberingSetupTreeWindowVm(NumberingSetupConfiguration sas, Document doc) : base(sas)
        {
            // A new EventAggregator per window means the sort mark events raised here reach only
            // the view models built on this instance.
            SAS = new NumberingSetupConfigurationVm(sas, doc, new EventAggregator());
            
            InitTabs();
        }

        private void InitTabs()
        {
            var defTab = new NumberingSetupConfigurationTab()
            {
                Data = SAS
            };
            var fhTab = new NumberingSetupFrameHostConfigurationTab()
            {
                Data = SAS
            };
            var partsTab = new NumberingSetupPartsConfigurationTab()
            {
                Data = SAS
            };

            // The tab order is frame host, parts, then the general tab.
            var otherOptionhosts = new ObservableCollectionEx<ITreeViewTabProvider>()
            {
                fhTab, partsTab, defTab
            };
            var otherOptions = new TreeViewNodeProvider("Numbering Setup", otherOptionhosts, "NumberingSetup")
            {
                Data = SAS
            };
            TreeNodes.Add(otherOptions);


        }
    }
}
