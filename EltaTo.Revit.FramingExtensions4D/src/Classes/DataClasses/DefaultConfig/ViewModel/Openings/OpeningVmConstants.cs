using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The tags of the opening tabs of the configuration window (one per kind of opening and of
    /// joined openings) and their captions.
    /// </summary>
    public static class OpeningVmConstants
    {
        public const string WindowFraming = "WindowFraming";
        public const string DoorFraming = "DoorFraming";
        public const string OpeningFraming = "OpeningFraming";
        public const string WindowWindowJoin = "WindowWindowJoin";
        public const string DoorWindowJoin = "DoorWindowJoin";

        /// <summary>
        /// The caption of the opening tab of the tag, in the current language; an unknown tag is
        /// its own caption.
        /// </summary>
        public static string GetOpeningTabCaption(string tag)
        {
            switch (tag)
            {
                case WindowFraming:
                    return FramingLocalizationUtils.GetString("globalCaptionWindowFraming", "Window Framing");
                case DoorFraming:
                    return FramingLocalizationUtils.GetString("globalCaptionDoorFraming", "Door Framing");
                case OpeningFraming:
                    return FramingLocalizationUtils.GetString("globalCaptionOpeningFraming", "Opening Framing");
                case WindowWindowJoin:
                    return FramingLocalizationUtils.GetString("globalCaptionWindowWindowJoin", "Window to Window Join");
                case DoorWindowJoin:
                    return FramingLocalizationUtils.GetString("globalCaptionDoorWindowJoin", "Door to Window Join");
                default:
                    return tag;
            }
        }
    }
}
