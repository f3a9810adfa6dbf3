/*
 * Holds the display name, two image strings and profile name shown for a group, plus a visibility
 * flag that bound views track through PropertyChanged. The four strings start empty and the flag
 * starts true.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View
{
    /// <summary>
    /// Caption data for a settings group. Every member is left out of XML serialization.
    /// </summary>
    public class UiGroupCaption : INotifyPropertyChanged
    {
        /// <summary>
        /// Empty-string defaults mean a binding reads "" rather than null until a value is
        /// assigned.
        /// </summary>
        private string _displayName = "";
        [XmlIgnore]
        public string DisplayName
        {
            get => _displayName;
            // Only IsVisible raises PropertyChanged, so changing the other properties after
            // binding does not refresh the UI.
            set
            {
                _displayName = value;
            }
        }
        private string _displayImage = "";
        [XmlIgnore]
        public string DisplayImage
        {
            get => _displayImage;
            set
            {
                _displayImage = value;
            }
        }
        private string _displayImageSecondary = "";
        [XmlIgnore]
        public string DisplayImageSecondary
        {
            get => _displayImageSecondary;
            set
            {
                _displayImageSecondary = value;
            }
        }

        private string _profileDisplayName = string.Empty;

        [XmlIgnore]
        public string ProfileDisplayName
        {
            get => _profileDisplayName;
            set
            {
                _profileDisplayName = value;
            }
        }

        /// <summary>
        /// Starting at true means a newly constructed caption is shown until something hides it.
        /// </summary>
        private bool _isVisible = true;
        
        [XmlIgnore]
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
                // No equality check comes first, so every assignment notifies listeners, even one
                // that repeats the current value.
                OnPropertyChanged("IsVisible");
            }
        }


        public UiGroupCaption()
        {

        }


        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// When name is omitted, CallerMemberName fills it with the calling member's name.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler? handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
