/*
 * Resolves the sheet template for a view configuration item, preferring one found in a configured
 * global template project over the current document's own. GetTemplateDocument opens that project
 * only when its file exists and was saved in the current Revit version, and returns null otherwise
 * or on any error. CheckIfTempleteProjectIsInCurrentRevitVersion applies the same version test
 * ahead of time, warning the user and reporting failure.
 */
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Utilities.FileUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;

public class SheetTemplateDecorator
{
    public static ViewSheet GetSheetTemplate(IViewConfigItem it, Document doc, ViewSheet newSheet)
    {
        // The template from the current document is the fallback result.
        var result = it.ViewTemplate.GetViewTemplate(doc, newSheet) as ViewSheet;

        var globalTemplate = GetTemplateDocument(doc);
        // Skipped when the template project is the current document itself, since the lookup above
        // already covered it.
        if (globalTemplate != null && !DocumentUtils.IsDocumentsEqual(globalTemplate,doc))
        {
            var globalTemplateViewSheet = it.ViewTemplate.GetViewTemplate(globalTemplate, newSheet) as ViewSheet;
            if (globalTemplateViewSheet != null)
                result = globalTemplateViewSheet;
        }

        return result;
    }

    
    public static Document GetTemplateDocument(Document doc)
    {

        Document result = null;
        try
        {
            if (doc!= null)
            {
                var templateFilePath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
                // The version test keeps files from other Revit versions from being opened here.
                if (File.Exists(templateFilePath) && BasicFileInfo.Extract(templateFilePath).IsSavedInCurrentVersion)
                {
                    // Opens the file on each call and hands the document to the caller.
                    result = doc.Application.OpenDocumentFile(templateFilePath);
                }
            }
        }
        catch { }
       
        return result;
    }
    
    
    public static Result CheckIfTempleteProjectIsInCurrentRevitVersion()
    {
        try
        {
            var templateFilePath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();
            // No configured file, or a missing one, counts as success.
            if (File.Exists(templateFilePath) )
            {
                BasicFileInfo basicFileInfo = BasicFileInfo.Extract(templateFilePath);
                if (!basicFileInfo.IsSavedInCurrentVersion)
                {
                    MessageBoxUtilities.ShowMessage1($"Template file - {templateFilePath} is not saved in current Revit version." +
                         $"\n\n " +
                         $"Template file Revit version - {basicFileInfo.GetSavedInVersion()}" +
                         $"\n\n" +
                         $"Please change Template File to proceed further.", System.Windows.Forms.MessageBoxIcon.Warning);
                    return Result.Failed;
                }
            }
        }
        catch { } 
        
        // Also returned after an exception, so only a confirmed version mismatch fails.
        return Result.Succeeded;;
    }
}
