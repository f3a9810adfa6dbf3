/*
 * Builds a one-node tree for the frame override dialog. A single FrameTypesOverrideSettingsVm
 * wraps the settings and is shared as Data by the node and by its only tab, which names
 * FrameOverrideSettingsTemplate as its template.
 */
using Autodesk.Revit.DB;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.Windows;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FrameOverrideSettingsTreeWindowVm : TreeWindowVM
    {
        public FrameTypesOverrideSettingsVm SAS { get; set; }
        public FrameOverrideSettingsTreeWindowVm(FrameTypesOverrideSettings model, Document doc, Window parentWindow) : base(model)
        {
            // SAS must be set before InitTabs, because the tab and the node both take it as their
            // Data.
            SAS = new FrameTypesOverrideSettingsVm(model, doc, parentWindow);
            InitTabs();
        }
        private void InitTabs()
        {
            var tab = new TreeWindowTab(Localization.GetString("labelElementOverrides"), "FrameOverrideSettingsTemplate")
            {
                Data = SAS
            };
            var nodeName = "FrameOverrideSettings";

            ObservableCollectionEx<ITreeViewTabProvider> treeAndScreenTabs = new ObservableCollectionEx<ITreeViewTabProvider>
            {
                tab
            };

            // The node is named FrameOverrideSettings, gets an empty third argument and holds the
            // one-tab collection.
            var treeNode = new TreeViewNodeProvider(nodeName, treeAndScreenTabs, "");
            treeNode.Data = SAS;
            TreeNodes.Add(treeNode);
        }
    }
}
