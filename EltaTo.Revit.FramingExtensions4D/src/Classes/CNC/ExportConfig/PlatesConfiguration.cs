/*
 * Plate settings: PlatesConfiguration is the captioned group and owns a
 * PlatesTypeSelectionConfiguration that records the bottom and top plate types. The selection
 * object raises PropertyChanged on each change, but the group's PlatesTypes property does not, so
 * bindings are not notified when the whole selection object is replaced.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PlatesConfiguration: UiGroupCaption
    {
        public static PlatesConfiguration InitNew()
        {
            return new PlatesConfiguration();
        }
        /// <summary>
        /// Created with the group, so a new group starts with a selection object whose two types
        /// are at their enum defaults.
        /// </summary>
        public PlatesTypeSelectionConfiguration PlatesTypes { get; set; } = new PlatesTypeSelectionConfiguration();
    }

    public class PlatesTypeSelectionConfiguration : BindableBase
    {
        private BottomPlateType _bottomPlateAs;
        private TopPlateType _topPlateAs;
        public BottomPlateType BottomPlateAs
        {
            get { return _bottomPlateAs; }
            set
            {
               _bottomPlateAs=value;
                OnPropertyChanged(nameof(BottomPlateAs));
            }
        }

        public TopPlateType TopPlateAs
        {
            get { return _topPlateAs; }
            set
            {
               _topPlateAs=value;
                OnPropertyChanged(nameof(TopPlateAs));
            }
        }
    }
}
