/*
 * Holds one placement mode and raises PropertyChanged with the property's name on every set, even
 * when the value is unchanged, so a bound view always refreshes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// Where the text notes of the dimensions of a smart assembly view go.
    /// </summary>
    public class TextNotePositionSettings : INotifyPropertyChanged
    {
        private TextNotePlacementMode _textNotePlacementMode;

        public TextNotePlacementMode TextNotePlacementMode
        {
            get => _textNotePlacementMode;
            set
            {
                _textNotePlacementMode = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so the setter passes none.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
