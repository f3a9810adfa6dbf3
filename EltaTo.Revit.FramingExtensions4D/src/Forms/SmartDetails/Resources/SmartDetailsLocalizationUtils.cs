/*
 * Looks up a localized string through Localization.GetString. When the tool type is MEP hangers,
 * it first tries the key with "Mep" appended, then falls back to the plain key. A non-blank
 * default value is passed along; a blank one is dropped.
 */
using System.Runtime.CompilerServices;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Resources;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources
{
    public static class SmartDetailsLocalizationUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key, string defaultValue = "")
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                if (!string.IsNullOrWhiteSpace(defaultValue))
               {
                   // Worked example: key "labelType" looks up "labelTypeMep" first. The plain
                   // "labelType" lookup, with the default, supplies the fallback value.
                   return Localization.GetString($"{key}Mep", Localization.GetString(key, defaultValue));

               }  
               // A blank defaultValue is not forwarded, so the plain-key lookup uses
               // Localization.GetString without a default.
               return Localization.GetString($"{key}Mep", Localization.GetString(key));
            }
            if (!string.IsNullOrWhiteSpace(defaultValue))
            {
                return Localization.GetString(key, defaultValue);
            }
            return Localization.GetString(key);
        }
    }
}
