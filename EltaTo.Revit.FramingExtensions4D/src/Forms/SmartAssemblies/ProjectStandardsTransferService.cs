using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;
using EltaTo.Utilities.RevitVersionSpecific;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Copies into a model the types of the template project that the template file configuration selects (family types
    /// with their families, system types). Types whose names the model already holds are handled as the configuration's
    /// CopyOption says: the model's types are kept, or nothing is copied.
    /// </summary>
    public class ProjectStandardsTransferService
    {
        private readonly Document _doc;

        public ProjectStandardsTransferService(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Runs in the open transaction of the model. Cancelled when no template project opens, the model is the
        /// template itself or the copy is abandoned on names the model holds; the template is closed without saving.
        /// Given a filter, only the template's types that pass it are copied.
        /// </summary>
        public Result TransferTypesFromTemplateProject(Func<ElementType, bool> filter = null)
        {
            var template = SheetTemplateDecorator.GetTemplateDocument(_doc);
            if (template == null || _doc.IsDocumentsEqual(template))
            {
                return Result.Cancelled;
            }

            try
            {
                var options = new CopyPasteOptions();
                options.SetDuplicateTypeNamesHandler(new DuplicateTypeNamesHandler(ConfigureRevitTemplateFilesConfig.GetSettings(false).CopyOption));
                ElementTransformUtils.CopyElements(template, new FilteredElementCollector(template).WhereElementIsElementType()
                    .Cast<ElementType>().Where(filter ?? (t => true)).Select(t => t.Id).ToList(), _doc, null, options);
                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Cancelled;
            }
            finally
            {
                template.Close(false);
            }
        }

        /// <summary>
        /// Answers the copy with the configured option: the model's types are used, or the copy is abandoned.
        /// </summary>
        private class DuplicateTypeNamesHandler : IDuplicateTypeNamesHandler
        {
            private readonly CopyElementsBetweenProjectOptions _copyOption;

            public DuplicateTypeNamesHandler(CopyElementsBetweenProjectOptions copyOption)
            {
                _copyOption = copyOption;
            }

            public DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args)
            {
                return _copyOption == CopyElementsBetweenProjectOptions.Abort ? DuplicateTypeAction.Abort : DuplicateTypeAction.UseDestinationTypes;
            }
        }
    }
}
