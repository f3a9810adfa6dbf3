using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Factories.TreeViewFactories;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    /// <summary>
    /// One tab of a measure rule node: Data holds what the tab shows (a details view model, or
    /// the nested tabs of a rule), Rule the rule it belongs to.
    /// </summary>
    public class TreeViewTabViewModel : ViewModelBaseForDetails, ITreeViewTabProvider
    {
        private string _displayName;

        /// <summary>
        /// The outer tab of a rule; its header is the rule's name, and renaming the tab renames
        /// the rule.
        /// </summary>
        public TreeViewTabViewModel(TreeViewTabProviderFactory.NestedTreeViewTabModel nestedTabs)
            : this(nestedTabs, null)
        {
        }

        public TreeViewTabViewModel(object data, string displayName)
        {
            Data = data;
            _displayName = displayName;
            IsVisible = true;
        }

        public object Data { get; set; }

        public string DisplayName
        {
            get => Data is TreeViewTabProviderFactory.NestedTreeViewTabModel nested ? nested.DisplayName : _displayName;
            set
            {
                if (Data is TreeViewTabProviderFactory.NestedTreeViewTabModel nested)
                {
                    nested.DisplayName = value;
                }
                else
                {
                    _displayName = value;
                }
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        public bool IsVisible { get; set; }

        public string TabInnerImage { get; set; }

        public string TabOutterImage { get; set; }

        public string TAG { get; set; }

        public bool ShowNotificationCircle { get; set; }

        public MeasureRule Rule { get; set; }
    }
}
