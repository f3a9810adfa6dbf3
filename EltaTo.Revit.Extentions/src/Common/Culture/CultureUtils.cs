/*
 * Chooses the UI language for the add-in. GetDefaultLanguageCode maps Revit's language setting to
 * a two-letter code. GetDesiredUiLanguageCode passes that code to
 * ConfigAppDomain.GetDesiredLanguage to get the final choice. SetUiCulture applies a language to
 * Localization.Language.
 */
using EltaTo.Utilities.AppDomainUtils;

using Ac.Mui;
using Autodesk.Revit.UI;

using EltaTo.Utilities;

namespace EltaTo.Revit.Extentions.Common.Culture
{
    public static class CultureUtils
    {
        public static void SetUiCulture(string defaultLanguageCode)
        {
            // The steps run in a fixed order: reset the culture, assign the language, then apply
            // the English decimal number format last, so the reset step cannot replace that number
            // format.
            Utils.Culture.ResetCurrentCultureToOriginal();
            Localization.Language = ConfigAppDomain.GetDesiredLanguage(defaultLanguageCode); 
            Utils.Culture.SetEnglishDecimalNumberFormat();
        }

        public static string GetDesiredUiLanguageCode(UIControlledApplication application = null, string defaultValue = "en")
        {
            return ConfigAppDomain.GetDesiredLanguage(GetDefaultLanguageCode(application, defaultValue));
        }

        public static string GetDefaultLanguageCode(UIControlledApplication application, string defaultLanguageCode = "en")
        {
            var result = defaultLanguageCode;

            // With no application, for example when called with the default null, the given
            // default code is returned unchanged.
            if (application == null) return result;

            // Languages without a case keep the default. Revit set to German gives "de". Revit set
            // to English gives the default, "en" unless the caller passed another code.
            switch (application.ControlledApplication.Language)
            {
                case Autodesk.Revit.ApplicationServices.LanguageType.German:
                    result = "de";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Russian:
                    result = "ru";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Czech:
                    result = "cs";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Spanish:
                    result = "es";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.French:
                    result = "fr";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Japanese:
                    result = "ja";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Korean:
                    result = "ko";
                    break;

                case Autodesk.Revit.ApplicationServices.LanguageType.Polish:
                    result = "pl";
                    break;

                // Brazilian Portuguese maps to the general code "pt", not to a regional one.
                case Autodesk.Revit.ApplicationServices.LanguageType.Brazilian_Portuguese:
                    result = "pt";
                    break;
            }
            return result;
        }
    }
}
