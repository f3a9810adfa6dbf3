/*
 * Holds a named group of IRuleParameterExtendedProvider items together with display state for a
 * WPF view. That state covers visibility and alignment values for vertical and horizontal menu
 * layouts, an image resource name, a tag and an obsolete-text visibility. Name, IsVisible and
 * ImageResourceName raise PropertyChanged when set, so bound views refresh. The other properties,
 * RuleParamProvider included, change without notification. Both constructors start from an empty
 * provider collection, and the longer one then replaces it with the collection passed in.
 */
using System.ComponentModel;
using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public class NameIRuleParameterProviderExtended : INotifyPropertyChanged
    {
        public string TAG;
        public Visibility ObsoleteVisibility { get; set; } = Visibility.Collapsed;
        public Visibility VisibilityVerticalMenu { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// No initializer, so this starts as Visible, the zero value of the Visibility enum, while
        /// the vertical menu starts Collapsed.
        /// </summary>
        public Visibility VisibilityHorizontalMenu { get; set; }
        /// <summary>
        /// Both alignments start as Left, the enum's zero value, until SetVerticalListViewItems
        /// changes them.
        /// </summary>
        public HorizontalAlignment ListViewTreeHorizontalAlignment { get; set; }
        public HorizontalAlignment ListViewTreeHorizontalAlignmentContent { get; set; }
        /// <summary>
        /// Switches to the vertical layout: it shows the vertical menu, hides the horizontal one
        /// and sets both alignments. None of these setters raise PropertyChanged, so a view already
        /// bound is not told about the change.
        /// </summary>
        public void SetVerticalListViewItems()
        {
            VisibilityVerticalMenu = Visibility.Visible;
            VisibilityHorizontalMenu=Visibility.Collapsed;
            ListViewTreeHorizontalAlignment = HorizontalAlignment.Stretch;
            ListViewTreeHorizontalAlignmentContent = HorizontalAlignment.Center;
        }

        /// <summary>
        /// Starts true, so the item counts as visible until something sets it false.
        /// </summary>
        private bool _isVisible = true;

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
        private string _imageResourceName;
        public string ImageResourceName {
            get => _imageResourceName;
            set
            {
                _imageResourceName = value;
                OnPropertyChanged(nameof(ImageResourceName));
            } 
        }

        private ObservableCollectionEx<IRuleParameterExtendedProvider> _ruleParamProvider;
        public ObservableCollectionEx<IRuleParameterExtendedProvider> RuleParamProvider
        {
            get => _ruleParamProvider;
            // Unlike Name, replacing the collection raises no PropertyChanged.
            set => _ruleParamProvider = value;
        }

        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public NameIRuleParameterProviderExtended(string name)
        {
            _name = name;
            _ruleParamProvider = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
        }

        public NameIRuleParameterProviderExtended(string name, ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParamProvider, string tag = "", Visibility obsoleteTextVisibility = Visibility.Collapsed)
            :this(name)
        {
            TAG = tag;
            // The passed collection replaces the empty one made by this(name) and is stored as
            // given, so a null argument leaves RuleParamProvider null.
            _ruleParamProvider = ruleParamProvider;
            ObsoleteVisibility = obsoleteTextVisibility;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // The handler is copied to a local before the null check, so a last subscriber leaving
            // between the check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

    }
}
