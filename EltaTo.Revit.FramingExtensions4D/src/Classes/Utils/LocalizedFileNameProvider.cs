using System.IO;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Names of pictures drawn once per language: the name ends in "_X" before its extension, and
    /// the X stands for the code of the current language.
    /// </summary>
    public static class LocalizedFileNameProvider
    {
        /// <summary>
        /// "Tab_2D_X.png" in German gives "Tab_2D_DE.png"; a name without the "_X" ending is
        /// returned as it is.
        /// </summary>
        public static string GetLocalizedFileName(string fileName)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            if (!name.EndsWith("_X"))
            {
                return fileName;
            }

            var language = string.IsNullOrWhiteSpace(Localization.Language) ? "en" : Localization.Language;
            return name.Substring(0, name.Length - 1) + language.Substring(0, 2).ToUpperInvariant() + Path.GetExtension(fileName);
        }
    }
}
