/*
 * Adds one text parameter, SmartViewTags, for the Views category under Identity Data, by passing
 * its definition and a file path in the component library folder to a shared-parameter helper. The
 * application's shared parameter file setting is read before that call and written back after it.
 * Any exception is swallowed, so the method returns quietly on failure.
 */
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.IO;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class SmartTagsSharedParameters
    {
        public static void Create(Autodesk.Revit.DB.Document doc)
        {
            try
            {
                CategorySet Categories = new CategorySet();
                Categories.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_Views));

                Dictionary<string, SharedParameters.Definition> _definitions = new Dictionary<string, SharedParameters.Definition>();

                _definitions["SmartViewTags"] = new SharedParameters.Definition("SmartViewTags", SpecTypeId.String.Text, Categories, GroupTypeId.IdentityData, false, false);

                string TemplateAssemblyLibPath = EltaTo.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial();
                // The folder is created first so the file path built under it has a directory.
                if (!Directory.Exists(TemplateAssemblyLibPath))
                {
                    Directory.CreateDirectory(TemplateAssemblyLibPath);
                }
                string sharedPath = Path.Combine(TemplateAssemblyLibPath, "SmartTagsSharedParameters.txt");

                string revitProjectSharedParamPath = doc.Application.SharedParametersFilename;

                SharedParameters.CreateSharedParametersNew(doc, sharedPath, "Smart Tags", _definitions, false, false, true, false, false, false);

                // Puts back the path read earlier, so the setting ends as it started.
                doc.Application.SharedParametersFilename = revitProjectSharedParamPath;
            }
            catch { }
        }
    }
}
