/*
 * Translation provider that answers every key by passing it to Localization.GetString; NoInlining
 * keeps the JIT from inlining Translate.
 */
using System.Runtime.CompilerServices;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Translation;

public class FramingExtensions4DResxTranslationProvider : ITranslationProvider
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public object Translate(string key)
    {
        return Localization.GetString(key);
    }
}
