/*
 * Turns a PreFrameValidationError into localized text for a pre-framing report.
 * GetReportValidationString builds the message and fills in the configuration name, framing types,
 * parameter value or layer number that the error refers to. GetResolutionString gives the caption
 * for what happens next: either a prompt to select a configuration or skipping the frame.
 * IsPickFrameConfigurationAllowed picks out the two errors for which choosing a configuration is
 * allowed.
 */
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    public static class PreFrameValidationErrorExtensions
    {
        /// <summary>
        /// Only LayerHasNoConfigurationAssigned and ConfigurationNoLongerExists return true.
        /// ConfigurationNameFromParameterIsInvalid is grouped with them by GetResolutionString but
        /// returns false here.
        /// </summary>
        public static bool IsPickFrameConfigurationAllowed(this PreFrameValidationError validationType)
        {
            return validationType == PreFrameValidationError.LayerHasNoConfigurationAssigned ||
                   validationType == PreFrameValidationError.ConfigurationNoLongerExists;
        }

        /// <summary>
        /// layerLinkInfo is read by two cases, and framingTypes and configurationNameFromParameter
        /// by one each, so the others may be null. A null layerLinkInfo makes string.Format insert
        /// an empty configuration name.
        /// </summary>
        public static string GetReportValidationString(this PreFrameValidationError validationType, HostObjectLayerConfigVM layerLinkInfo, string framingTypes, string configurationNameFromParameter)
        {
            switch (validationType)
            {
                case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                    return FramingLocalizationUtils.GetString("globalMessageLayerHasNoConfigurationAssigned", "");

                case PreFrameValidationError.ConfigurationNoLongerExists:
                    return string.Format(FramingLocalizationUtils.GetString("globalMessageConfigurationNoLongerExists", ""), layerLinkInfo?.ConfigurationName);

                case PreFrameValidationError.NoLayerTypeInWallType:
                    return string.Format(FramingLocalizationUtils.GetString("globalMessageNoLayerTypeInWallType", ""), framingTypes);

                case PreFrameValidationError.PartFramingIsDisabled:
                    return FramingLocalizationUtils.GetString("globalMessagePartFramingIsDisabled", "");

                case PreFrameValidationError.LayerFramingIsDisabled:
                    return FramingLocalizationUtils.GetString("globalMessageLayerFramingIsDisabled", "");

                case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                    return string.Format(FramingLocalizationUtils.GetString("globalMessageConfigurationNameFromPatrameterIsInvalid", ""), configurationNameFromParameter);

                case PreFrameValidationError.LayerHasNoMaterialAssigned:
                       // Falls back to layer 1 when layerLinkInfo or its TmpLayerInfo is null.
                       // Otherwise LayerIndexByLayer is used, so an index of 3 puts 3 into the
                       // message.
                       string layerNumber = 1.ToString();
                       if (layerLinkInfo?.TmpLayerInfo != null)
                       {
                           layerNumber = layerLinkInfo.TmpLayerInfo.LayerIndexByLayer.ToString();
                       }
                       return string.Format(FramingLocalizationUtils.GetString("globalMessageLayerHasNoMaterialAssigned", ""), layerNumber);

                // Valid and any unlisted value yield an empty string. The position of default
                // among the cases does not change which case matches.
                default:
                       return string.Empty;
                case PreFrameValidationError.Valid:
                       return string.Empty;
            }
        }

        /// <summary>
        /// Errors that a picked configuration can resolve share the prompt caption, and the others
        /// share the skip caption. Valid or unknown values give an empty string.
        /// </summary>
        public static string GetResolutionString(this PreFrameValidationError validationType)
        {
            switch (validationType)
            {
                case PreFrameValidationError.LayerHasNoConfigurationAssigned:
                case PreFrameValidationError.ConfigurationNoLongerExists:
                case PreFrameValidationError.ConfigurationNameFromParameterIsInvalid:
                    return FramingLocalizationUtils.GetString("globalCaptionWillPromptToSelectConfigurationResolution", "");
                case PreFrameValidationError.NoLayerTypeInWallType:
                case PreFrameValidationError.PartFramingIsDisabled:
                case PreFrameValidationError.LayerFramingIsDisabled:                   
                case PreFrameValidationError.LayerHasNoMaterialAssigned:
                       return FramingLocalizationUtils.GetString("globalCaptionSkipFrame", "");
                default:
                       return string.Empty;
            }
        }
    }
}
