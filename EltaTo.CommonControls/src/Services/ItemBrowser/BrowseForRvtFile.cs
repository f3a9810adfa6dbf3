/*
 * Implements IBrowseForItem for Revit files: Browse opens a file dialog filtered to .rvt and
 * returns the chosen file. ValidateExists returns a localized message when the file does not exist
 * and an empty string otherwise.
 */
using System.Windows.Forms;
using EltaTo.Utilities;
using Ac.Mui;

namespace EltaTo.CommonControls.Services.ItemBrowser
{
    public class BrowseForRvtFile: IBrowseForItem
    {
        public string Browse(string previousPath)
        {
            try
            {
                var folderSelect = new System.Windows.Forms.OpenFileDialog
                {
                    Filter = "Revit files |*.rvt",
                };
                
                // Errors from splitting a malformed previous path are ignored, so the dialog still
                // opens, just without a preselected folder and name.
                try
                {
                    if (!string.IsNullOrWhiteSpace(previousPath))
                    {
                        folderSelect.InitialDirectory = System.IO.Path.GetDirectoryName(previousPath);
                        folderSelect.FileName = System.IO.Path.GetFileName(previousPath);
                    }
                }
                catch
                {
                }
                
                if (folderSelect.ShowDialog() == DialogResult.OK)
                {
                    return folderSelect.FileName;
                }
            }
            catch
            {
            }
            // Unlike BrowseForFolder, cancelling or any exception yields null rather than the
            // previous path, so callers must handle null.
            return null;
        }

        public string ValidateExists(string path)
        {
            if (!Valid(path))
            {
                return Localization.GetString("labelSelectedFileDoesNotExist");
            }
            return "";
        }

        public bool Valid(string path)
        {
            return InputOutputUtilities.FileExists(path);
        }
    }
}
