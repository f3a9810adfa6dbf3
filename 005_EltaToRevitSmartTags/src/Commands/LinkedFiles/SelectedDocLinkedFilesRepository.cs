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

        /// <summary>
        /// Settings go into a "Selected Linked Files" folder under the configured user folder. If
        /// that setting is empty, the relative folder resolves against the working directory.
        /// </summary>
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
            // One XML per project, named after its file name; e.g. "Tower.rvt" becomes "Selected
            // Linked Files\Tower.xml". Projects that share a file name share settings.
            return Path.ChangeExtension(Path.Combine(this._toolUserSettingsPath, docFileName), ".xml");
        }

        public SelectedDocumentLinkedFiles GetSelectedDocumentLinkedFiles()
        {
            SelectedDocumentLinkedFiles obj = null;
            // When the folder is missing it is created and defaults are returned without reading.
            if (!Directory.Exists(this._toolUserSettingsPath))
            {
                Directory.CreateDirectory(this._toolUserSettingsPath);
            }
            else
            {
                string filePath = this.GetXmlFullFilePath();
                if (File.Exists(filePath))
                {
                    obj = ApplicationData.DeserializeXmlFromPath(typeof(SelectedDocumentLinkedFiles), filePath, false) as SelectedDocumentLinkedFiles;
                }
            }

            // When nothing is saved or it cannot be read, the default is the active file with no
            // links.
            if (obj == null)
            {
                obj = new SelectedDocumentLinkedFiles();
                obj.ActiveDocumentSelected = true;
                obj.SelectedLinkedFiles = new();
            }

            return obj;
        }

        /// <summary>
        /// Turns stored file names back into full paths of links loaded now. Names with no loaded
        /// link are dropped.
        /// </summary>
        public SelectedDocumentLinkedFiles GetSelectedDocumentLinkedFilesWithFullPath()
        {
            var obj = this.GetSelectedDocumentLinkedFiles();
            IEnumerable<string> linkedFiles = null;
            for (int i = obj.SelectedLinkedFiles.Count - 1; i >= 0; i--)
            {
                var linkFileName = obj.SelectedLinkedFiles[i];
                linkedFiles = linkedFiles
                    ?? LinkedFilesConfig.GetValidLinkedDocumentInstances(_doc).Select(x => x.GetLinkDocument().PathName);

                var fileName = linkedFiles.FirstOrDefault(x => Path.GetFileName(x) == linkFileName);
                if (fileName != null)
                {
                    obj.SelectedLinkedFiles[i] = fileName;
                }
                else
                {
                    obj.SelectedLinkedFiles.RemoveAt(i);
                }
            }

            // If no link survives, the active file is forced on so that something is always
            // included.
            if (obj.SelectedLinkedFiles.Count == 0)
            {
                obj.ActiveDocumentSelected = true;
            }

            return obj;
        }
    }
}
