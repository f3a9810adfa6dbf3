/*
 * Collects, from framing assembly error log items, the family and type names that the current
 * project lacks, together with their recorded size info, grouped by family name. It then creates
 * each type with the family's first symbol as the base and the recorded width and depth. The
 * project's families are read once in the constructor, so GetFamily only finds families that were
 * loaded before this service was created. A progress window is shown while types are built, and
 * the number of created types is reported at the end. Any exception is shown in a message box, and
 * the progress window is hidden in every case.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using EltaTo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using Ac.Mui;
using MessageBoxEx = EltaTo.Revit.Extentions.Utilities.MessageBoxUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library
{
    

    public class BuildMissingTypesService
    {
        private Document _doc;
        /// <summary>
        /// Snapshot of the document's families taken at construction and searched by GetFamily.
        /// </summary>
        private List<Family> _families;

        public BuildMissingTypesService(Document doc)
        {
            _doc = doc;
            _families = _doc.GetFamilies().ToList();
        }

        internal void Build(List<AssemblyErrorLogItemFraming> logItems)
        {
            // Outer key is the family name, inner key is the type name, and the value carries the
            // width and depth used to build the type. Repeated family/type pairs collapse to one
            // entry.
            var dic = new Dictionary<string, Dictionary<string, OriginalTypeInfoNotFoundInCurrentProject>>();

            foreach (var logItem in logItems)
            {
                string familyName = string.Empty;
                string typeName = string.Empty;
                OriginalTypeInfoNotFoundInCurrentProject orginalTypeNotFound = null;
                // Only the first non-null of TypeInfo, TypeInfo2 and TypeInfo3 is used. For the
                // first two, the recorded OriginallyNotFoundInProject names win over the item's
                // own names when present; otherwise size info is wrapped from the item itself.
                if (logItem.TypeInfo != null)
                {
                    if (logItem.TypeInfo.OriginallyNotFoundInProject != null)
                    {
                        familyName = logItem.TypeInfo.OriginallyNotFoundInProject.TypeFamilyName;
                        typeName = logItem.TypeInfo.OriginallyNotFoundInProject.TypeName;
                        orginalTypeNotFound = logItem.TypeInfo.OriginallyNotFoundInProject;
                    }
                    else
                    {
                        familyName = logItem.TypeInfo.TypeFamilyName;
                        typeName = logItem.TypeInfo.TypeName;
                        orginalTypeNotFound = new OriginalTypeInfoNotFoundInCurrentProject(logItem.TypeInfo);
                    }
                }
                else if (logItem.TypeInfo2 != null)
                {
                    if (logItem.TypeInfo2.OriginallyNotFoundInProject != null)
                    {
                        familyName = logItem.TypeInfo2.OriginallyNotFoundInProject.TypeFamilyName;
                        typeName = logItem.TypeInfo2.OriginallyNotFoundInProject.TypeName;
                        orginalTypeNotFound = logItem.TypeInfo2.OriginallyNotFoundInProject;
                    }
                    else
                    {
                        familyName = logItem.TypeInfo2.TypeFamilyName;
                        typeName = logItem.TypeInfo2.TypeName;
                        orginalTypeNotFound = new OriginalTypeInfoNotFoundInCurrentProject(logItem.TypeInfo2);
                    }
                }
                else if (logItem.TypeInfo3 != null)
                {
                    familyName = logItem.TypeInfo3.TypeFamilyName;
                    typeName = logItem.TypeInfo3.TypeName;
                    orginalTypeNotFound = logItem.TypeInfo3;
                }

                // Items whose family or type name is blank are skipped, including items where all
                // three TypeInfo members are null and both names stay empty.
                if (!string.IsNullOrWhiteSpace(familyName) && !string.IsNullOrWhiteSpace(typeName))
                {
                    if (!dic.ContainsKey(familyName))
                    {
                        dic[familyName] = new Dictionary<string, OriginalTypeInfoNotFoundInCurrentProject>();
                    }

                    // The first log item for a family/type pair wins, so its width and depth are
                    // the ones used. Later duplicates are ignored.
                    if (!dic[familyName].ContainsKey(typeName))
                    {
                        dic[familyName].Add(typeName, orginalTypeNotFound);
                    }
                }
            }

            if (dic.Any())
            {
                 try
                 {
                     ProgressUtilities.ShowProgress(Localization.GetString("labelBuildTypes"), true, false);

                     var counter = 0;
                     foreach (var kvPair in dic)
                     {
                         var familyName = kvPair.Key;
                         // A family that is not in the snapshot is skipped silently, and none of
                         // its types are counted.
                         Family family = GetFamily(familyName);
                         if (family != null)
                         {
                             // The first symbol of the family is passed to CreateNewType as the
                             // base, together with each missing type's width, depth and name.
                             FamilySymbol fsymbol =
                                 _doc.GetElement(family.GetFamilySymbolIds().FirstOrDefault()) as FamilySymbol;
                             if (fsymbol != null)
                             {
                                 foreach (var typeNameAndSize in kvPair.Value)
                                 {
                                     var typeName = typeNameAndSize.Key;
                                     ProgressUtilities.SetStatus(string.Format(Localization.GetString("globalCaptionBuildingFamilyType"), familyName, typeName));
                                     if (
                                         FramingSymbolUtils.CreateNewType(fsymbol, typeNameAndSize.Value.Width, typeNameAndSize.Value.Depth, typeNameAndSize.Key) !=
                                         null)
                                     {
                                         // Only types for which CreateNewType returns a symbol are
                                         // counted. For example, with five requested types and two
                                         // null results, the message reports 3.
                                         counter++;
                                     }
                                 }
                             }
                         }
                          
                     }

                     MessageBoxEx.ShowMessage1(string.Format(Localization.GetString("globalCaptionBuiltTypesCount"), counter), MessageBoxIcon.Information, true);
                 }
                 catch (System.Exception ex)
                 {
                     MessageBoxEx.ShowMessage1(ex.Message, MessageBoxIcon.Error, true);
                 }
                 finally
                 {
                     // Runs on success and on failure, so the progress window never stays open.
                     ProgressUtilities.Hide(true);
                 }
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match against the snapshot; returns the first match or null.
        /// </summary>
        private Family GetFamily(string familyName)
        {
            return _families.Find(x => x.Name == familyName);
        }
    }
}
