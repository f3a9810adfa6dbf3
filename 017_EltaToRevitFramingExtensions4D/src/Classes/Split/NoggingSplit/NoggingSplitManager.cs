using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    /// <summary>
    /// The splits of a frame's members made by its noggings: those whose settings name the
    /// nogging that made them, or mark them as automatic nogging splits.
    /// </summary>
    public static class NoggingSplitManager
    {
        /// <summary>
        /// Removes the frame's nogging splits; true when there was any.
        /// </summary>
        public static bool DeleteNoggingSplits(TotalFrame frame)
        {
            var splits = frame?.SplitsOfFrame?.Splits;
            if (splits == null)
            {
                return false;
            }

            return splits.RemoveAll(IsNoggingSplit) > 0;
        }

        private static bool IsNoggingSplit(SegmentSplitInfo split)
        {
            var settings = split?.Settings;
            return settings != null && (settings.ContainsKey(SettingsConstants.SplitReasonIsAutoNoggingSplit)
                || settings.ContainsKey(SettingsConstants.IndexOfNoggingsInNoggingManager)
                || settings.ContainsKey(SettingsConstants.NoggingNumber));
        }
    }
}
