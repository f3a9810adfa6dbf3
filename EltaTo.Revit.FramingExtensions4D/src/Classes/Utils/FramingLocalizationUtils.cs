using System.Runtime.CompilerServices;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Texts of the framing tools in the current language. NoInlining keeps this method as a
    /// frame of its own, so the lookup finds the framing assembly as the caller.
    /// </summary>
    public static class FramingLocalizationUtils
    {
        /// <summary>
        /// The text of the key; a key without a text gives the default text, or the key itself
        /// when no default is given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(this string key, string defaultValue = "")
        {
            if (!string.IsNullOrWhiteSpace(defaultValue))
            {
                return Localization.GetString(key, defaultValue);
            }

            return Localization.GetString(key);
        }
    }
}
