/*
 * Bindable node of a tree configuration window. It holds a name, an image resource, a visibility
 * flag, a text width and a collection of tab providers, plus layout values that switch between a
 * horizontal and a vertical menu. Only Name, ImageResourceName, TextBlockWidth and IsVisible raise
 * PropertyChanged. The other members are seen by the UI only when a binding reads them.
 */
using System.ComponentModel;
using System.Windows;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewNodeProvider : INotifyPropertyChanged
    {
        bool _showNotificationCircle;

        /// <summary>
        /// The setter raises no PropertyChanged, so a bound view sees only the value it read when
        /// binding.
        /// </summary>
        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            set => _showNotificationCircle = value;
        }

        #region Properties

        public string TAG;

        public Visibility VisibilityVerticalMenu { get; set; } = Visibility.Collapsed;
        /// <summary>
        /// These two have no initializer, so they start at the enum defaults: Visible and Left.
        /// </summary>
        public Visibility VisibilityHorizontalMenu { get; set; }  
        public HorizontalAlignment ListViewTreeHorizontalAlignment { get; set; } = HorizontalAlignment.Stretch;
        public HorizontalAlignment ListViewTreeHorizontalAlignmentContent { get; set; }

        /// <summary>
        /// This switches to the vertical menu and hides the horizontal one. None of these
        /// properties notify, so the change reaches only bindings that read the values afterwards.
        /// </summary>
        public void SetVerticalListViewItems()
        {
            VisibilityVerticalMenu = Visibility.Visible;
            VisibilityHorizontalMenu = Visibility.Collapsed;
            ListViewTreeHorizontalAlignment = HorizontalAlignment.Stretch;
            ListViewTreeHorizontalAlignmentContent = HorizontalAlignment.Center;
        }
        public object Data { get; set; }
        public object VisibilitySettings { get; set; }

        /// <summary>
        /// The default width is 150 until it is set.
        /// </summary>
        int _textBlockWidth = 150;

        public int TextBlockWidth
        {
            get => _textBlockWidth;
            set
            {
                _textBlockWidth = value;
                OnPropertyChanged("TextBlockWidth");
            }
        }

        bool _isVisible = true;
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        string _name;

        string _imageResourceName;

        public string ImageResourceName
        {
            get => _imageResourceName;
            set
            {
                _imageResourceName = value;
                OnPropertyChanged("ImageResourceName");
            }
        }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; set; }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        #endregion

        #region Constructors

        public TreeViewNodeProvider(string name, ObservableCollectionEx<ITreeViewTabProvider> tabsProvider, string tag = "") : this(name)
        {
            // The chained constructor first creates an empty collection, which is then replaced
            // here. Passing null therefore leaves TabsProvider null.
            TAG = tag;
            TabsProvider = tabsProvider;
        }

        public TreeViewNodeProvider(string name)
        {
            // The field is set directly, so construction raises no PropertyChanged.
            _name = name;
            TabsProvider = new ObservableCollectionEx<ITreeViewTabProvider>();
        }

        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means the null check and the invoke use the same
            // handler even if a subscriber detaches in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
