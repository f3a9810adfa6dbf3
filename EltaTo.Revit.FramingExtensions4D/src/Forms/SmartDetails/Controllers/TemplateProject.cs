/*
 * Finds a template project and copies type families from it into the current document. The
 * template path is read from an XML settings file in application data. The file is opened as a
 * Revit document only if it exists and was saved in the running version.
 * TypesFromOtherDocumentProvider then copies the requested type under the global smart-connections
 * transaction. TemplateProject opens the template on every lookup, while TemplateProjectInstance
 * opens it once and reuses it.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using EltaTo.CommonControls.Services;
using EltaTo.Utilities;
using EltaTo.Common.DTO;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Revit.MenuBuilder;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class TemplateProject
    {
        public IRepository<ConfigPaths> GetConfigureTemplateProjectRepository()
        {
            return ConfigurePathsController
              .Create()
              .SetFullPath(GetConfigureTemplatesRepositoryFullPath())
              .ConstructRepository(true);
        }
        public static string GetConfigureTemplatesRepositoryFullPath()
        {
            return AppDomainUtils.ApplicationData.GetFileName("TemplateProjectPathSettings.xml");
        }
        public static string GetTemplateFileIfExists()
        {
            try
            {
                // The whole chain sits inside the try, so a missing or unreadable settings file
                // gives String.Empty instead of an exception.
                string templateFileName = new TemplateProject().GetConfigureTemplateProjectRepository().Load()?.GetPath();

                if (!String.IsNullOrWhiteSpace(templateFileName) && System.IO.File.Exists(templateFileName))
                {
                    return templateFileName;
                }
            }
            catch
            {}
            return String.Empty;
        }

        /// <summary>
        /// Returns null when doc is null, when there is no template file, when the file is not
        /// saved in the current version, or when opening throws.
        /// </summary>
        public static Document GetTemplateDocument(Document doc)
        {
            Document templateDoc = null;
            try
            {
                if (doc != null)
                {
                    string templateFileName = GetTemplateFileIfExists();
                    if (!String.IsNullOrWhiteSpace(templateFileName) && System.IO.File.Exists(templateFileName))
                    {
                        // BasicFileInfo.Extract reads the file's version information without
                        // opening the document, so an older file is never opened.
                        var info = BasicFileInfo.Extract(templateFileName);

                        if (info?.IsSavedInCurrentVersion ?? false)
                        {
                            templateDoc = doc.Application.OpenDocumentFile(templateFileName);
                        }
                    }
                }
            }
            catch { }
            return templateDoc;
        }

        public Element FindElementInTemplateDocumentAndLoadFamily(Document currentDoc, string typeUid, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories)
        {
            var templateDoc = GetTemplateDocument(currentDoc);
            // Nothing is copied when the template is the current document itself.
            if (templateDoc != null && !currentDoc.IsDocumentsEqual(templateDoc))
            {
                // Passes the inner transaction of the global smart-connections transaction, or
                // null when there is none.
                var typesProvider = new TypesFromOtherDocumentProvider(templateDoc, Model.SmartConnectionsGlobalTransaction.Transaction?.Transaction);
                return typesProvider.CopyTypeFamilyToCurrentDocument(currentDoc, typeUid, familyName, typeName, validCategories);
            }
            return null;
        }

    }
    public class TemplateProjectInstance:TemplateProject
    {
        Document _templateDoc;
        bool _templateDocSet = false;
        public TemplateProjectInstance():base() { }

        /// <summary>
        /// The new modifier hides the base method rather than overriding it. A call through a
        /// TemplateProject-typed reference still runs the base version and opens the template
        /// again.
        /// </summary>
        new public Element FindElementInTemplateDocumentAndLoadFamily(Document currentDoc, string typeUid, string familyName, string typeName, IEnumerable<BuiltInCategory> validCategories)
        {

            // _templateDocSet stops a failed open from being retried. The template resolved for
            // the first currentDoc is reused for every later call, even with a different document.
            if (_templateDoc == null && !_templateDocSet)
            {
                _templateDoc = GetTemplateDocument(currentDoc);
                _templateDocSet = true;
            }
            
            if (_templateDoc != null && !currentDoc.IsDocumentsEqual(_templateDoc))
            {
                var typesProvider = new TypesFromOtherDocumentProvider(_templateDoc, Model.SmartConnectionsGlobalTransaction.Transaction?.Transaction);
                return typesProvider.CopyTypeFamilyToCurrentDocument(currentDoc, typeUid, familyName, typeName, validCategories);
            }
            return null;
        }
    }
}
