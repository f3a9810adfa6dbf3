using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The grouping section of a measure rule's settings tabs (the view GroupingView).
    /// </summary>
    public class GroupingViewModel : ViewModelBaseForDetails
    {
    }
}
