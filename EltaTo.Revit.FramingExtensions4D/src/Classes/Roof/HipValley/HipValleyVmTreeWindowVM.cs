/*
 * View model for the hip and valley configuration tree window. On construction it builds a single
 * tree node titled "Custom Join" that holds two tabs: a settings tab bound to the configuration
 * view model, and a mark tab bound to the member mark parameters that the repository holds for
 * that configuration's frame layer type. SettingsChangeed asks every tab to refresh its images
 * through reflection.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.ElementUtils;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public class HipValleyVmTreeWindowVM : TreeWindowVM
    {
        private HipValleyConfigVm _sas = new HipValleyConfigVm();
        private readonly HipValleyMarkRepository _marksRepo;

        public HipValleyConfigVm SAS { get => _sas; set => _sas = value; }

        public HipValleyVmTreeWindowVM(
            HipValleyConfigVm sas,
            HipValleyMarkRepository marksRepo) : base(sas)
        {
            _sas = sas;
            _marksRepo = marksRepo;
            // InitTabs reads _sas and _marksRepo, so both must be assigned before this call.
            InitTabs();
        }

        private string TreeImagesBasePath => @"PartConfiguration\Resources\Images\Tree\";

        private void InitTabs()
        {
            var vmTab = new HipValleyConfigVmTab
            {
                Data = _sas
            };

            var markTab = new HipValleyMarkConfigurationTab
            {
                Data = _marksRepo?.GetConfiguration(_sas.FrameLayerType)?.Marks?.MemberMarkParameters
            };

            string caption = "Custom Join";
            
            var tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
            tabs.Add(vmTab);
            tabs.Add(markTab);
            
            TreeViewNodeProvider providerBffDetail =
                new TreeViewNodeProvider(caption, tabs, "CustomJoin");

            providerBffDetail.Data = _sas;

            TreeNodes.Add(providerBffDetail);

            // Called once here so that tabs show their images before any setting changes.
            SettingsChangeed(null,null);
        }


        /// <summary>
        /// Invokes a public method named RefreshTabImages, with SAS as its only argument, on every
        /// tab that has one. Tabs without the method are skipped, and an exception from one tab
        /// does not stop the others.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var item in TreeNodes)
                {
                    foreach (var tab in item.TabsProvider)
                    {
                        try
                        {
                            tab.GetType().GetMethod("RefreshTabImages")?.Invoke(tab, new []{SAS});
                        }catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }

        }
    }
}
