using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The settings of free vertical noggings: the frame whose vertical lines they are laid by,
    /// which of its verticals are taken, and whether sills and headers split them at their ends.
    /// </summary>
    public class VerticalFreeNogingInfo : NoggingInfo
    {
        public FrameSource AddByFrame { get; set; } = FrameSource.CurrentFrame;

        public bool? SillHeaderSplitsNoggingsOnEndPoints { get; set; } = false;

        public FetchVerticalLinesAndBeamsSettings Settings { get; set; } = new FetchVerticalLinesAndBeamsSettings();
    }
}
