using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Gives a window the styles kept in XAML files beside the installation: the general styles of
    /// all windows first, then the user's styles of that window, so that the user's win where both
    /// set the same thing.
    /// </summary>
    public static class GeneralStylesAssigner
    {
        /// <summary>
        /// The end of a window's user style file name, after the window's type name.
        /// </summary>
        public const string UserStyleBasePath = "UserStyles.xaml";

        /// <summary>
        /// Merges the resource dictionary of the file into the window's resources; a missing file
        /// leaves the window as it is.
        /// </summary>
        public static void AssignGeneralStylesInWindowToXamlFile(Window window, string xamlFilePath)
        {
            if (!File.Exists(xamlFilePath))
                return;

            using (var stream = File.OpenRead(xamlFilePath))
            {
                if (XamlReader.Load(stream) is ResourceDictionary dictionary)
                    window.Resources.MergedDictionaries.Add(dictionary);
            }
        }

        /// <summary>
        /// Merges the window's user styles after the general ones; where the file is missing and
        /// createIfMissing is set, an empty resource dictionary is written there for the user to fill.
        /// </summary>
        public static void AssignUserStylesInWindowToXamlFile(Window window, string xamlFilePath, bool createIfMissing)
        {
            if (!File.Exists(xamlFilePath))
            {
                if (createIfMissing && Directory.Exists(Path.GetDirectoryName(xamlFilePath)))
                    File.WriteAllText(xamlFilePath, XamlWriter.Save(new ResourceDictionary()));
                return;
            }

            AssignGeneralStylesInWindowToXamlFile(window, xamlFilePath);
        }
    }
}
