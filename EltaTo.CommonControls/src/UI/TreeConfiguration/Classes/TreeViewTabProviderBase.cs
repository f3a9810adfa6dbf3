/*
 * Base bindable tab provider for the tree configuration window. It holds a tag, display and
 * group-box names, arbitrary data and image names for the inner image, the outer image and the
 * outer tooltip image. Only the three image properties raise PropertyChanged. IsVisible,
 * TabOutterImageVisible and ShowNotificationCircle are plain stored values.
 */
using System.ComponentModel;
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderBase : ITreeViewTabProvider
    {
        bool _showNotificationCircle;

        public bool ShowNotificationCircle
        {
            get => _showNotificationCircle;
            set => _showNotificationCircle = value;
        }
        
        #region Properties

        public string TAG { get; set; }
        public string DisplayName { get; set; }
        public string GroupBoxDisplayName { get; set; }
        public object Data { get; set; }

        bool _isVisible = true;

        /// <summary>
        /// Image names start as empty strings rather than null.
        /// </summary>
        string _tabInnerImage = "";
        string _tabOutterImage = "";
        string _tabOutterToolTipImage = "";
        bool _tabOutterImageVisible = true;

        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        public string TabInnerImage
        {
            get => _tabInnerImage;
            set
            {
                _tabInnerImage = value;
                OnPropertyChanged("TabInnerImage");
            }
        }
        
        public string TabOutterImage
        {
            get => _tabOutterImage;
            set
            {
                _tabOutterImage = value;
                OnPropertyChanged("TabOutterImage");
            }
        }
        
        public string TabOutterToolTipImage
        {
            get => _tabOutterToolTipImage;
            set
            {
                _tabOutterToolTipImage = value;
                OnPropertyChanged("TabOutterToolTipImage");
            }
        }
        public bool TabOutterImageVisible
        {
            get => _tabOutterImageVisible;
            set => _tabOutterImageVisible = value;
        }

        #endregion

        #region Property changed members

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        /// <summary>
        /// This is protected so that derived providers can raise notifications for their own
        /// properties. The handler is copied to a local so the checked delegate is the one invoked.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;

            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}
