/*
 * Tree-window view model for editing a single CustomJoinVm. It builds one "Custom Join" tree node
 * that holds one tab provider bound to the join. Whenever the join raises PropertyChanged, every
 * tab's images are refreshed. The constructor subscribes to the join, builds the tabs, and then
 * runs one refresh so the images are correct from the start.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmTreeWindowVM : TreeWindowVM
    {
        #region Constants

        private string TreeImagesBasePath => @"PartConfiguration\Resources\Images\Tree\";

        #endregion Constants

        #region Properties

        public CustomJoinVm SAS
        {
            get => _sas;
            set
            {
                _sas = value;
            }
        }
        /// <summary>
        /// This default instance is replaced by the constructor argument.
        /// </summary>
        CustomJoinVm _sas
          = new CustomJoinVm();

        #endregion Properties

        #region Constructor
        /// <summary>
        /// The join passed to base is also stored in _sas, the same object the tab provider and
        /// tree node use as their data.
        /// </summary>
        public CustomJoinVmTreeWindowVM(CustomJoinVm sas) : base(sas)
        {
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;
            InitTabs();
        }

        #endregion Constructor

        #region Init

        private void InitTabs()
        {
            //START
            #region 1 tabName: START
            {
                // Create the menu tabs data
                var tabData = new Forms.CustomJoinsWindow.CustomJoinVmTabProvider();
                // The tab provider and the tree node both reference the same join instance, so
                // edits in the tab show up in the refresh below.
                tabData.Data = _sas;

                // Create a priority tab list
                var tabs = new ObservableCollectionEx<ITreeViewTabProvider>
                {
                    tabData,
                };

                var treeNode = new TreeViewNodeProvider("Custom Join", tabs, "CustomJoin");
                treeNode.Data = _sas;
                TreeNodes.Add(treeNode);
            }

            #endregion
            //END
            SettingsChangeed(null, null);
        }

        #endregion Init

        #region Event Handlers
        /// <summary>
        /// Ignores sender and e, so it can be called with nulls for a manual refresh. Each tab's
        /// RefreshTabImages method is found by reflection and called with the current SAS. A tab
        /// that has no such method throws inside the inner try and is skipped, so the remaining
        /// tabs still refresh.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (TreeViewNodeProvider tree in TreeNodes)
                {
                    foreach (ITreeViewTabProvider tab in tree.TabsProvider)
                    {
                        try
                        {
                            tab.GetType()
                                .GetMethod("RefreshTabImages")
                                .Invoke(tab, new object[] { this.SAS });
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        #endregion Event Handlers
    }
}
