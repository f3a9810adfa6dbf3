using System.IO;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Utilities
{
    public static class BrowseUtilities
    {
        /// <summary>
        /// Lets the user pick a file, starting at the given path's folder; save asks for a file to
        /// write instead of one to open. Null when the user cancels.
        /// </summary>
        public static string BrowseForFilePath(string initialPath, string filter, bool save, bool checkFileExists, string title)
        {
            using (FileDialog dialog = save ? new SaveFileDialog() : (FileDialog)new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.CheckFileExists = checkFileExists;
                dialog.Title = title;
                if (!string.IsNullOrEmpty(initialPath))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(initialPath);
                    dialog.FileName = Path.GetFileName(initialPath);
                }

                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
