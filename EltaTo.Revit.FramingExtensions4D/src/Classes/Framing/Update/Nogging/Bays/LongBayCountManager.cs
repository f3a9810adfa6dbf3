using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays
{
    /// <summary>
    /// Long noggings laid out by bays: a row in long bays whose bay position is chosen (one end
    /// or the bay sections) is built as short pieces, and the bays join them.
    /// </summary>
    public static class LongBayCountManager
    {
        public static bool UseBaysForLongNoggings(NoggingInfo noggingInfo)
        {
            return noggingInfo != null && noggingInfo.IsLongBays() && noggingInfo.BaySettingsAreActive();
        }
    }
}
