using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Adds the text parameter AssemblyTags, where an assembly view keeps the tags placed in it,
    /// to the Views category, taken from a shared parameters file in the component library folder.
    /// </summary>
    public class AssemblyViewSharedParameters
    {
        public static void Create(Document doc)
        {
            try
            {
                CategorySet categories = new CategorySet();
                categories.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_Views));

                var definitions = new Dictionary<string, SharedParameters.Definition>();
                definitions["AssemblyTags"] = new SharedParameters.Definition("AssemblyTags", SpecTypeId.String.Text, categories, GroupTypeId.IdentityData, false, false);

                string libraryPath = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
                if (!Directory.Exists(libraryPath))
                {
                    Directory.CreateDirectory(libraryPath);
                }
                string sharedPath = Path.Combine(libraryPath, "AssemblyViewSharedParameters.txt");

                // The user's shared parameters file is given back to the application afterwards.
                string projectSharedParametersPath = doc.Application.SharedParametersFilename;

                SharedParameters.CreateSharedParametersNew(doc, sharedPath, "Assembly Views", definitions, false, false, true, false, false, false);

                doc.Application.SharedParametersFilename = projectSharedParametersPath;
            }
            catch { }
        }
    }
}
