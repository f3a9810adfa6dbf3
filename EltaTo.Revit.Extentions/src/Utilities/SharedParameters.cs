using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Shared parameters that a tool adds to a project: their definitions are written to a group of
    /// a shared parameter file and bound to the categories of each definition.
    /// </summary>
    public static class SharedParameters
    {
        /// <summary>
        /// A shared parameter to create: its name, data type, the categories it is bound to and the
        /// parameter group it shows under; a type parameter is bound to the types of the
        /// categories, an instance parameter to their instances; a hidden one is not shown to the user.
        /// </summary>
        public class Definition
        {
            public Definition(string name, ForgeTypeId specType, CategorySet categories, ForgeTypeId group, bool isTypeParameter, bool hidden)
            {
                Name = name;
                SpecType = specType;
                Categories = categories;
                Group = group;
                IsTypeParameter = isTypeParameter;
                Hidden = hidden;
            }

            public string Name { get; }
            public ForgeTypeId SpecType { get; }
            public CategorySet Categories { get; }
            public ForgeTypeId Group { get; }
            public bool IsTypeParameter { get; }
            public bool Hidden { get; }
        }

        /// <summary>
        /// Writes the definitions into the group of the shared parameter file (made when missing,
        /// or made anew with recreateFile) and binds each to its categories in the document. The
        /// application's shared parameter file is pointed at the file for the call; with
        /// keepFileInApplication it stays so, else the previous file is named again. With
        /// ownTransaction the bindings are made in a transaction of their own (the document must
        /// then have none open). A failure is shown with showErrors and thrown with throwOnError;
        /// showResult tells how many parameters were bound. True when every definition was bound
        /// (one bound already counts as bound).
        /// </summary>
        public static bool CreateSharedParametersNew(Document doc, string sharedParametersFile, string groupName,
            Dictionary<string, Definition> definitions, bool showErrors, bool recreateFile, bool keepFileInApplication,
            bool ownTransaction, bool throwOnError, bool showResult)
        {
            var application = doc.Application;
            var previousFile = application.SharedParametersFilename;
            var bound = 0;
            try
            {
                if (recreateFile || !File.Exists(sharedParametersFile))
                    File.WriteAllText(sharedParametersFile, string.Empty);
                application.SharedParametersFilename = sharedParametersFile;

                var file = application.OpenSharedParameterFile();
                var group = file.Groups.get_Item(groupName) ?? file.Groups.Create(groupName);

                Transaction transaction = null;
                if (ownTransaction)
                {
                    transaction = new Transaction(doc, groupName);
                    transaction.Start();
                }
                try
                {
                    foreach (var item in definitions.Values)
                    {
                        var definition = group.Definitions.get_Item(item.Name)
                            ?? group.Definitions.Create(new ExternalDefinitionCreationOptions(item.Name, item.SpecType) { Visible = !item.Hidden });
                        ElementBinding binding = item.IsTypeParameter
                            ? (ElementBinding)application.Create.NewTypeBinding(item.Categories)
                            : application.Create.NewInstanceBinding(item.Categories);
                        if (doc.ParameterBindings.Insert(definition, binding, item.Group) || doc.ParameterBindings.Contains(definition))
                            bound++;
                    }
                    transaction?.Commit();
                }
                finally
                {
                    transaction?.Dispose();
                }

                if (showResult)
                    MessageBoxUtilities.ShowMessage1($"{bound} / {definitions.Count}: {groupName}");
                return bound == definitions.Count;
            }
            catch (Exception ex)
            {
                if (showErrors)
                    MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error);
                if (throwOnError)
                    throw;
                return false;
            }
            finally
            {
                if (!keepFileInApplication)
                    application.SharedParametersFilename = previousFile;
            }
        }
    }
}
