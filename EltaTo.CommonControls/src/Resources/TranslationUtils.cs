/*
 * Forwards localization lookups by key to Ac.Mui.Localization and returns the resulting string.
 */
using System.Runtime.CompilerServices;

namespace EltaTo.CommonControls.Resources
{
    public static class TranslationUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            return Ac.Mui.Localization.GetString(key);
        }
    }
}
