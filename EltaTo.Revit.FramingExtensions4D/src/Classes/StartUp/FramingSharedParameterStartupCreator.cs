using System;
using System.IO;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.StartUp
{
    /// <summary>
    /// Binds the shared parameters that the framing tools write to the document. A library folder
    /// holds them in shared parameter files named after the category whose elements carry them,
    /// such as OST_StructuralFraming.txt.
    /// </summary>
    public static class FramingSharedParameterStartupCreator
    {
        /// <summary>
        /// Runs inside the command's transaction, when a command starts.
        /// </summary>
        public static void CreateSharedParameters(Document doc, string libraryPath)
        {
            CreateSharedParametersFromOstFiles(doc, libraryPath);
        }

        /// <summary>
        /// Each parameter is bound to its file's category as an instance parameter, unless it is
        /// bound already; a file whose name is no category is left out. The application's shared parameter file
        /// is set back afterwards.
        /// </summary>
        public static void CreateSharedParametersFromOstFiles(Document doc, string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return;
            }

            var app = doc.Application;
            var previousFile = app.SharedParametersFilename;
            try
            {
                foreach (var file in Directory.GetFiles(folder, "OST_*.txt", SearchOption.AllDirectories))
                {
                    if (!Enum.TryParse(Path.GetFileNameWithoutExtension(file), out BuiltInCategory builtInCategory))
                    {
                        continue;
                    }

                    var category = doc.Settings.Categories.get_Item(builtInCategory);
                    app.SharedParametersFilename = file;
                    var definitionFile = app.OpenSharedParameterFile();
                    if (category == null || definitionFile == null)
                    {
                        continue;
                    }

                    var categories = app.Create.NewCategorySet();
                    categories.Insert(category);
                    foreach (DefinitionGroup group in definitionFile.Groups)
                    {
                        foreach (Definition definition in group.Definitions)
                        {
                            doc.ParameterBindings.Insert(definition, app.Create.NewInstanceBinding(categories), GroupTypeId.Data);
                        }
                    }
                }
            }
            finally
            {
                app.SharedParametersFilename = previousFile;
            }
        }
    }
}
