/*
 * Builds the view model for the smart details configuration tree window around one
 * SmartDetailsConfiguration. The constructor stores the tab add/remove callbacks, supplies a
 * default tree filter when none is given, subscribes to the configuration's PropertyChanged and
 * then calls the virtual InitTabs, which derived classes override to add nodes through
 * InitTreeNode. Every node built that way carries the same configuration as its Data. Any later
 * property change on the configuration walks every node's tabs and asks them to refresh their
 * images.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using WPF_DOC_HACk = EltaTo.Revit.Extentions.WpfExecutorHack.WPF_DOC_HACk;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    using System.Linq;
    using Ac.Mui;
    using EltaTo.CommonControls.UI.TreeConfiguration.Classes;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
    using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
    using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
    using EltaTo.Wpf.Extensions.ObservableCollections;
    using Autodesk.Revit.DB;

    public class DetailsConfigurationTreeWindowVM : TreeWindowVM
    {
        /// <summary>
        /// Read once from the configuration in the constructor, so it reflects the type at
        /// construction time only.
        /// </summary>
        protected readonly SmartDetailsConfigurationType ConfigType;
        WPF_DOC_HACk _RDOC;
        SmartDetailsConfiguration _sas;
        bool _IsModifyDetailsCommand; 

        public WPF_DOC_HACk RDOC { get => _RDOC; set => _RDOC = value; }

        public SmartDetailsConfiguration SAS { get => _sas; set => _sas = value; }

        protected FilterSmartDetailsTreeViewModel _filterSmartDetailsTreeViewSettings;

        #region Add Remove Tabs Actions

        /// <summary>
        /// These weak delegates are only stored here, for derived classes to hand on to their tab
        /// providers; nothing in this class invokes them.
        /// </summary>
        protected WeakAction<TreeViewTabProviderWithAddRemove> _addTabAction;
        protected WeakAction<TreeViewTabProviderWithAddRemove> _removeTabAction;
        protected WeakFunc<bool> _canAddTab;
        protected WeakFunc<bool> _canRemoveTab;

        #endregion

        public bool IsModifyDetailsCommand { get => _IsModifyDetailsCommand; set => _IsModifyDetailsCommand = value; }

        public DetailsConfigurationTreeWindowVM(SmartDetailsConfiguration sas, FilterSmartDetailsTreeViewModel filterTreeViewSettings, WeakAction<TreeViewTabProviderWithAddRemove> addTabAction, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, WeakFunc<bool> canAddTab, WeakFunc<bool> canRemoveTab, bool isModifyCommand) :
            base(sas)
        {
            _IsModifyDetailsCommand = isModifyCommand;
            _addTabAction = addTabAction;
            _removeTabAction = removeTabAction;
            _canAddTab = canAddTab;
            _canRemoveTab = canRemoveTab;

            ConfigType = sas.GetConfigType();
            _filterSmartDetailsTreeViewSettings = filterTreeViewSettings;
            // Replacing a null filter with a default instance lets InitTreeNode read
            // ShowOnlyNodesWithInsertDetails without a null check.
            if (_filterSmartDetailsTreeViewSettings == null)
            {
                _filterSmartDetailsTreeViewSettings = new FilterSmartDetailsTreeViewModel();
            }

            // _sas must be set before InitTabs runs, because InitTreeNode puts it into each node's
            // Data.
            _sas = sas as SmartDetailsConfiguration;

            // From here on, every property change on the configuration runs SettingsChanged, so
            // tab images follow edits without the tabs subscribing themselves.
            _sas.PropertyChanged += SettingsChanged;

            // InitTabs is virtual and called from the base constructor, so an override runs before
            // the derived constructor body and cannot rely on fields that body assigns.
            InitTabs();
        }

        protected virtual void InitTabs()
        {
        }

        protected void InitTreeNode(ObservableCollectionEx<ITreeViewTabProvider> rules, string imagePath, string displaNameKey, bool isVisible, SmartDetailsTreeNodeType treeNodeType)
        {
            // With the filter on, a node that would be visible stays visible only if at least one
            // of its rules whose Data is an SDRule has InsertDetails set. Entries of other types
            // are ignored, an empty rule list hides the node, and a node passed as hidden stays
            // hidden.
            if (_filterSmartDetailsTreeViewSettings.ShowOnlyNodesWithInsertDetails)
            {
                if (isVisible)
                {
                    isVisible = rules.Select(x => x.Data as SDRule).Where(x => x != null).Any(x => x.DetailSettings.InsertDetails);
                }
            }
            // The localized text serves as both the node's display name and its third constructor
            // argument.
            var dispalyName = Localization.GetString(displaNameKey);
            // TAG holds the enum member's name as text, e.g. the string form of the
            // SmartDetailsTreeNodeType passed in.
            var node = new TreeViewNodeProvider(dispalyName, rules, dispalyName)
            {
                ImageResourceName = imagePath,
                TextBlockWidth = 85,
                Data = _sas,
                IsVisible = isVisible,
                TAG = treeNodeType.ToString()
            };
            this.TreeNodes.Add(node);
        }

        /// <summary>
        /// Looks up a public method named RefreshTabImages on each tab provider's runtime type and
        /// invokes it with the configuration, so any tab type takes part by declaring it. Tabs
        /// without the method are skipped, and an exception from one tab is caught so the remaining
        /// tabs are still refreshed.
        /// </summary>
        public void SettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                foreach (var treeViewNodeProvider in TreeNodes)
                {
                    foreach (var item in treeViewNodeProvider.TabsProvider)
                    {
                        try
                        {
                            var methodInfo = item.GetType().GetMethod("RefreshTabImages");
                            if (methodInfo != null)
                            {
                                methodInfo.Invoke(item, new object[] { SAS });
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// ind is zero-based: ind 2 gives the localized rule caption followed by " 3". Only null,
        /// empty or whitespace names are replaced.
        /// </summary>
        public static void SetDisplayNameIfEmpty(SDRule rule, int ind)
        {
            if (string.IsNullOrWhiteSpace(rule.DisplayName))
                rule.DisplayName = Localization.GetString("globalCaptionRule") + " " + (ind + 1);
        }
    }
}
