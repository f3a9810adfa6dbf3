/*
 * Implements IBrowseForItem for folders: Browse shows a folder picker seeded with the previous
 * path and returns the chosen folder, or the previous path when the dialog is not confirmed.
 * ValidateExists turns Valid's directory-existence check into a localized error message, or an
 * empty string when the folder exists.
 */
using System.Windows.Forms;
using EltaTo.Utilities;
using Ac.Mui;

namespace EltaTo.CommonControls.Services.ItemBrowser
{
    public class BrowseForFolder: IBrowseForItem
    {
        public string Browse(string previousPath)
        {
            FolderBrowserDialog folder = new FolderBrowserDialog();
            if (!string.IsNullOrWhiteSpace(previousPath))
            {
                folder.SelectedPath = previousPath;
            }
            if (folder.ShowDialog() == DialogResult.OK)
            {
                return folder.SelectedPath;
            }
            return previousPath;
        }

        public string ValidateExists(string path)
        {
            if (!Valid(path))
            {
                return Localization.GetString("labelSelectedDirectoryDoesNotExist");
            }
            return "";
        }

        public bool Valid(string path)
        {
            return InputOutputUtilities.DirectoryExists(path);
        }
    }
}
