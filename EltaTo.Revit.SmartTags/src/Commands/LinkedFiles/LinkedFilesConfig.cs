/*
 * Decides whether the linked-file choice may go ahead for a Revit document. It gathers the loaded
 * links that have a file path and, if there are any, opens a selection window bound to
 * SelectedDocLinkedFilesDataVm, which loads and saves the choice through
 * SelectedDocLinkedFilesRepository.
 */
namespace EltaTo.Revit.SmartTags.Commands.LinkedFiles
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using EltaTo.CollectionExtensions;
    using EltaTo.CommonControls.UI.ItemsSelection;
    using EltaTo.ElementUtils;
    using Autodesk.Revit.DB;
    
    public class LinkedFilesConfig
    {
        public bool ShowDialog(Document doc)
        {
            var linkedDocsInstances = GetValidLinkedDocumentInstances(doc);
            var linkDocPaths = linkedDocsInstances.Select(x => x.GetLinkDocument().PathName).ToList();
            // With no usable link there is nothing to choose, so the step counts as accepted
            // without opening the window.
            if (!linkedDocsInstances.Any())
            {
                return true;
            }

            var view = new ListViewFilesSelectionInfo();
            SelectedDocLinkedFilesRepository repository = new SelectedDocLinkedFilesRepository(doc);
            var activeFileName = Path.GetFileName(doc.PathName);
            SelectedDocLinkedFilesDataVm vm = new SelectedDocLinkedFilesDataVm(view, repository, linkDocPaths, activeFileName);
            // Makes the window ask the view model to recheck that something is still selected
            // whenever a box is cleared.
            view.OnUnchecked = () => vm.CheckUncheckedFiles();
            view.DataContext = vm;

            var dialogResult = view.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value == true)
            {
                return true;
            }

            return false;
        }

        public static IEnumerable<RevitLinkInstance> GetValidLinkedDocumentInstances(Document doc)
        {
            var linkedDocInstances = DocumentUtils.GetLinkedDocumentsInstances(doc).WhereNotNullCastExt<RevitLinkInstance>();
            // A link counts only when its document is loaded, since GetLinkDocument returns null
            // otherwise, and has a non-empty path name.
            return linkedDocInstances.Where(x => x.GetLinkDocument() != null && !string.IsNullOrEmpty(x.GetLinkDocument().PathName));
        }
    }
}
