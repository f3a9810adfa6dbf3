using System;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;

namespace EltaTo.Revit.FramingExtensions4D.Translation;

/// <summary>
/// The one source of translated texts for the screens' bindings; LanguageChanged tells them to
/// read their texts again.
/// </summary>
public class TranslationManager
{
    static TranslationManager _instance;

    /// <summary>
    /// Where the texts come from; the resources of this add-in unless an add-in that shows these
    /// screens sets its own.
    /// </summary>
    public ITranslationProvider TranslationProvider { get; set; } = new FramingExtensions4DResxTranslationProvider();

    public static TranslationManager Instance
    {
        get { return _instance ??= new TranslationManager(); }
    }

    public event EventHandler LanguageChanged;

    public object Translate(string key)
    {
        return TranslationProvider.Translate(key);
    }
}
