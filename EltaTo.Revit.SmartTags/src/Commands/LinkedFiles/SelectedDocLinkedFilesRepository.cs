/*
 * Stores, for each host document, which linked files and whether the active file were chosen, as
 * an XML file in a "Selected Linked Files" folder under a configured user folder. The view model
 * reads and writes plain file names, and GetSelectedDocumentLinkedFilesWithFullPath maps them to
 * the paths of the links loaded now.
 */
namespace EltaTo.Revit.SmartTags.Commands.LinkedFiles
{
    using EltaTo.ElementUtils;
    using EltaTo.Utilities.AppDomainUtils;
    using EltaTo.Utilities.FileUtils;
    using Autodesk.Revit.DB;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public class SelectedDocLinkedFilesRepository
    {
        private string _toolUserSettingsPath;
        private Document _doc;

        public SelectedDocLinkedFilesRepository(Document doc)
        {
            this._doc = doc;
            string hastablaPath = ConfigAppDomain.GetValue(
                "PelreLiaRevitBidExtentionsG51.SpecialFolderForUserSpecificFiles",
                string.Empty);
            hastablaPath = Path.Combine(hastablaPath, "Selected Linked Files");
            this._toolUserSettingsPath = hastablaPath;
        }

        public void SaveSelectedDocumentLinkedFiles(SelectedDocumentLinkedFiles selectedDocumentLinkedFiles)
        {
            string filePath = this.GetXmlFullFilePath();
            ApplicationData.SerializeXml(selectedDocumentLinkedFiles, filePath);
        }

        private string GetXmlFullFilePath()
        {
            var docFileName = Path.GetFileName(this._doc.PathName);
            // The file is named after the host document, e.g. Tower.rvt is stored as Tower.xml, so
            // hosts with the same file name share one choice.
            return Path.ChangeExtension(Path.Combine(this._toolUserSettingsPath, docFileName), ".xml");
        }

        public SelectedDocumentLinkedFiles GetSelectedDocumentLinkedFiles()
        {
            SelectedDocumentLinkedFiles selection = null;
            // A missing folder is created; it then holds no file, so the default is returned.
            if (!Directory.Exists(this._toolUserSettingsPath))
            {
                Directory.CreateDirectory(this._toolUserSettingsPath);
            }
            else
            {
                string filePath = this.GetXmlFullFilePath();
                if (File.Exists(filePath))
                {
                    selection = ApplicationData.DeserializeXmlFromPath(typeof(SelectedDocumentLinkedFiles), filePath, false) as SelectedDocumentLinkedFiles;
                }
            }

            // A missing file, or a result that is not a SelectedDocumentLinkedFiles, gives the
            // default: active file selected and no links.
            if (selection == null)
            {
                selection = new SelectedDocumentLinkedFiles();
                selection.ActiveDocumentSelected = true;
                selection.SelectedLinkedFiles = new();
            }

            return selection;
        }

        public SelectedDocumentLinkedFiles GetSelectedDocumentLinkedFilesWithFullPath()
        {
            var selection = this.GetSelectedDocumentLinkedFiles();
            IEnumerable<string> linkedFiles = null;
            // Runs backwards so RemoveAt does not shift entries still to visit; link paths are
            // fetched once, and only when the list has entries.
            for (int i = selection.SelectedLinkedFiles.Count - 1; i >= 0; i--)
            {
                var linkFileName = selection.SelectedLinkedFiles[i];
                linkedFiles = linkedFiles
                    ?? LinkedFilesConfig.GetValidLinkedDocumentInstances(_doc).Select(x => x.GetLinkDocument().PathName);

                // Each saved name becomes the path of the first loaded link with that file name,
                // and names with no loaded link are dropped; e.g. A.rvt and B.rvt with only A
                // loaded leave just A's full path.
                var fileName = linkedFiles.FirstOrDefault(x => Path.GetFileName(x) == linkFileName);
                if (fileName != null)
                {
                    selection.SelectedLinkedFiles[i] = fileName;
                }
                else
                {
                    selection.SelectedLinkedFiles.RemoveAt(i);
                }
            }

            // With no link left, the active document is forced on, so the result always selects
            // something.
            if (selection.SelectedLinkedFiles.Count == 0)
            {
                selection.ActiveDocumentSelected = true;
            }

            return selection;
        }
    }
}
