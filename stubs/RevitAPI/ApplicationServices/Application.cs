// Stand-in for the host API (RevitAPI): Autodesk.Revit.ApplicationServices.Application, the running host session.
using System.Collections.Generic;
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private IDictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        public string VersionNumber { get; set; } = "2024";

        public string VersionName { get; set; } = "Autodesk Revit 2024";

        public string VersionBuild { get; set; } = "24.0.0.0";

        public string SubVersionNumber { get; set; } = "2024.0";

        public LanguageType Language { get; set; } = LanguageType.English_USA;

        public ProductType Product { get; set; } = ProductType.Revit;

        public string LoginUserId { get; set; } = string.Empty;

        public AddInId ActiveAddInId { get; set; } = new AddInId(Guid.Empty);

        public string SharedParametersFilename { get; set; } = string.Empty;

        private static readonly Dictionary<string, DefinitionFile> SharedParameterFiles = new Dictionary<string, DefinitionFile>();

        /// <summary>
        /// The shared parameter file that SharedParametersFilename names; null when none is named. Its content is kept
        /// in memory for the session.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename))
                return null;
            if (!SharedParameterFiles.TryGetValue(SharedParametersFilename, out DefinitionFile file))
                SharedParameterFiles[SharedParametersFilename] = file = new DefinitionFile(SharedParametersFilename);
            return file;
        }

        private Creation.Application _create;

        public Creation.Application Create => _create ?? (_create = new Creation.Application());

        public double ShortCurveTolerance => 1.0 / 256.0;

        public DocumentSet Documents { get; } = new DocumentSet();

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing;

        public event EventHandler<DocumentClosedEventArgs> DocumentClosed;

        /// <summary>Raises the closing and closed events around a document's close; false when a handler cancels it.</summary>
        internal bool CloseDocument(Document document)
        {
            var closing = new DocumentClosingEventArgs(document);
            DocumentClosing?.Invoke(this, closing);
            if (closing.IsCancelled())
                return false;
            Documents.Erase(document);
            DocumentClosed?.Invoke(this, new DocumentClosedEventArgs(document.GetHashCode()));
            return true;
        }

        public IDictionary<string, string> GetLibraryPaths() => new Dictionary<string, string>(_libraryPaths);

        public void SetLibraryPaths(IDictionary<string, string> paths) => _libraryPaths = new Dictionary<string, string>(paths);

        public Document NewProjectDocument(UnitSystem unitSystem) =>
            new Document(this) { DisplayUnitSystem = unitSystem == UnitSystem.Metric ? DisplayUnit.METRIC : DisplayUnit.IMPERIAL };

        public Document NewProjectDocument(string templateFileName) => new Document(this);

        /// <summary>The documents saved in the session, by the full path of their file.</summary>
        private static readonly Dictionary<string, Document> SavedDocuments = new Dictionary<string, Document>();

        /// <summary>Keeps the document saved to its path, to be opened again from there.</summary>
        internal static void KeepSaved(Document document) => SavedDocuments[System.IO.Path.GetFullPath(document.PathName)] = document;

        /// <summary>
        /// The document saved to the file in the session (opened again if it was closed), else an empty one: the stand-in
        /// reads no model file.
        /// </summary>
        public Document OpenDocumentFile(string fileName)
        {
            if (SavedDocuments.TryGetValue(System.IO.Path.GetFullPath(fileName), out Document saved))
            {
                saved.Reopen();
                return saved;
            }

            return new Document(this) { PathName = fileName, Title = System.IO.Path.GetFileNameWithoutExtension(fileName) };
        }
    }
}
