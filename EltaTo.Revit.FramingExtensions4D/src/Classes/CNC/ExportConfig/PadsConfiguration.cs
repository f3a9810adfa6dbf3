/*
 * Bindable choice of how bottom and top pads are handled. Each choice is its own enum and raises
 * PropertyChanged when changed, and InitNew returns an instance with both at their defaults.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PadsConfiguration: UiGroupCaption
    {
        public static PadsConfiguration InitNew()
        {
            return new PadsConfiguration();
        }

        /// <summary>
        /// Both fields stay at the enum's zero value until set.
        /// </summary>
        private   BottomPadType _bottomPadsAs;
        public BottomPadType BottomPadsAs
        {
            get { return _bottomPadsAs; }
            set
            {
               _bottomPadsAs=value;
                OnPropertyChanged(nameof(BottomPadsAs));
            }
        }

        private  TopPadType _topPadsAs;

        public TopPadType TopPadsAs
        {
            get { return _topPadsAs; }
            set
            {
                _topPadsAs = value;
                OnPropertyChanged(nameof(TopPadsAs));
            }
        }
    }
}
