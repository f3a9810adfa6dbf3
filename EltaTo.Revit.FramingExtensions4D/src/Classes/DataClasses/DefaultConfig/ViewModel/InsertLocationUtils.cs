using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Captions of the places on a framing member where a face-based object is put.
    /// </summary>
    public static class InsertLocationUtils
    {
        /// <summary>
        /// Flange wording for the steel tool and face wording otherwise, as for hole offsets; no
        /// place gives an empty caption.
        /// </summary>
        public static string GetCaption(InsertLocation location)
        {
            switch (location)
            {
                case InsertLocation.Top:
                    return Localization.GetString("globalCaptionTop");
                case InsertLocation.Bottom:
                    return Localization.GetString("globalCaptionBottom");
                case InsertLocation.ClosedFace:
                    return Localization.GetString("globalCaptionClosedFace");
                case InsertLocation.ExternalFlangeFace:
                    return Localization.GetString(GLOBAL_STATE.IsSteelTool() ? "globalCaptionExernalFlange" : "globalCaptionExernalFace");
                case InsertLocation.InternalFlangeFace:
                    return Localization.GetString(GLOBAL_STATE.IsSteelTool() ? "globalCaptionInternalFlange" : "globalCaptionInternalFace");
                default:
                    return "";
            }
        }
    }
}
