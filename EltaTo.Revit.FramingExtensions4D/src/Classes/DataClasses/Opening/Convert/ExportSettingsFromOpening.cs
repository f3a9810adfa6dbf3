/*
 * Writes an opening's current framing choices into the object from its OpeningSettings and returns
 * that object. Offsets, header, top support header and sill values come from the opening's parts.
 * The trimmer type and the top and bottom cripple block settings come from its stud managers. If a
 * step throws, the exception is swallowed and the object is returned as far as it was updated, or
 * null if the settings could not be read.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Convert
{
    public static class ExportSettingsFromOpening
    {
        public static DefaultOpeningFrameInfoBase Export(FrameOpening fOpening)
        {
            DefaultOpeningFrameInfoBase exportedOpeningConfig = null;
            try
            {
                exportedOpeningConfig = fOpening.OpeningSettings;

                exportedOpeningConfig.OffsetInfo = fOpening.OpeningInfo.OffsetInfo;

                exportedOpeningConfig.HeaderType = fOpening.OpeningHeader.HeaderType;
                exportedOpeningConfig.HeaderIsSkylightLike = fOpening.OpeningHeader.IsSkylightLike;
                exportedOpeningConfig.HeaderRotateBySlope = fOpening.OpeningHeader.RotateBySlope;

                exportedOpeningConfig.TopSupportHeaderType = fOpening.TopSupportHeader.HeaderType;

                exportedOpeningConfig.SillType = fOpening.OpeningSill.SillType;
                exportedOpeningConfig.SillIsSkylightLike = fOpening.OpeningSill.IsSkylightLike;
                exportedOpeningConfig.SillRotateBySlope = fOpening.OpeningSill.RotateBySlope;

                // These three run after the header and sill values, each copying one part from a
                // stud manager onto the returned object.
                UpdateTrimmerManager(fOpening.TrimmerStudsManager, exportedOpeningConfig);
                ApplyDefaultToBottomCrippleManager(fOpening.BottomCrippleStudsManager, exportedOpeningConfig);
                ApplyDefaultToTopCrippleManager(fOpening.TopCrippleStudsManager, exportedOpeningConfig);
            }
            catch
            {
            }

            return exportedOpeningConfig;
        }

        /// <summary>
        /// Reads the bottom settings from the bottom manager into BottomCrippleBlock; the next
        /// helper does the same with the top manager and TopCrippleBlock.
        /// </summary>
        private static void ApplyDefaultToBottomCrippleManager(CrippleStudManager bottomCrippleStudsManager, DefaultOpeningFrameInfoBase exportedOpeningConfig)
        {
            exportedOpeningConfig.BottomCrippleBlock.Settings = bottomCrippleStudsManager.GetBottomCrippleSettings();
        }

        private static void ApplyDefaultToTopCrippleManager(CrippleStudManager topCrippleStudsManager, DefaultOpeningFrameInfoBase exportedOpeningConfig)
        {
            exportedOpeningConfig.TopCrippleBlock.Settings = topCrippleStudsManager.GetTopCrippleSettings();
        }

        private static void UpdateTrimmerManager(MainTrimmerStudManager trimmerManager, DefaultOpeningFrameInfoBase exportedOpeningConfig)
        {
            exportedOpeningConfig.CustomTrimmerType = trimmerManager.CustomTrimmerType;
        }
    }
}
