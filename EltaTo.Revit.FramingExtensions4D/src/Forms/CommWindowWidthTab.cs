using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// The place of the opening widths tab of one kind of opening among the tabs of a category:
    /// the window puts the widths (opening size ranges) of the tag's openings there.
    /// </summary>
    public class CommWindowWidthTab : IRuleParameterExtendedProvider
    {
        public CommWindowWidthTab(string tag)
        {
            TAG = tag;
            DisplayName = OpeningVmConstants.GetOpeningTabCaption(tag);
        }

        public string TAG { get; }

        public string DisplayName { get; set; }

        public string GroupName => nameof(CommWindowWidthTab);

        public StudType StudsType => StudType.INVALID;

        public bool IsVisible { get; set; } = true;
    }
}
