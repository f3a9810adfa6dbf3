using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class FrameOpeningSettingsApplier
    {
        /// <summary>
        /// Makes a copy of the configuration the opening's own settings and lays them on its
        /// members; no configuration, nothing changes.
        /// </summary>
        public static void ApplyDefault(FrameOpening opening, FrameInfoOpeningConfig config, Document doc, TotalFrame frame)
        {
            if (opening == null || config == null)
            {
                return;
            }

            opening.InitOpening(frame, config.CloneXML(), doc);
        }
    }
}
