/*
 * Forwards a key to the localization library's lookup; NoInlining keeps this method from being
 * inlined.
 */
using System.Runtime.CompilerServices;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Providers;

public static class LocalizationManager
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetLocalizedString(string key)
    {
        return Localization.GetString(key);
    }
}
