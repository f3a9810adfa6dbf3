namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    /// <summary>
    /// Gives the text shown for a translation key in the current language.
    /// </summary>
    public interface ITranslationProvider
    {
        object Translate(string key);
    }
}
