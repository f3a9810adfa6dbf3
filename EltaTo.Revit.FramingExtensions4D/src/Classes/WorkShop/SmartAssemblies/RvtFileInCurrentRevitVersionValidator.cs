/*
 * Checks whether a Revit file was saved in the running Revit version and, if not, shows a warning
 * naming the file's saved version and returns false. Any exception while reading the file info,
 * for example from a missing file, is swallowed and the result is true.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities.FileUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;

public static class RvtFileInCurrentRevitVersionValidator
{
 
    
    public static bool Validate(string fullPath)
    {
        try
        {
            BasicFileInfo basicFileInfo = BasicFileInfo.Extract(fullPath);
            if (!basicFileInfo.IsSavedInCurrentVersion)
            {
                MessageBoxUtilities.ShowMessage1($"Template file - {fullPath} is not saved in current Revit version." +
                                                 $"\n\n " +
                                                 $"Template file Revit version - {basicFileInfo.GetSavedInVersion()}" +
                                                 $"\n\n" +
                                                 $"Please change Template File to proceed further.", System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }

        }
        catch { } 
        // Reached both on success and after an exception, so an unreadable path passes the check.
        return true;
    }
}
