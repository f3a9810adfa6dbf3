/*
 * Loads family types that the open Revit document lacks, taking them from .rfa files in a family
 * library. The constructor builds the library selection model, gathers the Item values of its
 * standard and custom lists, and passes them to Init. Every Load overload ends in FindFamily,
 * which turns a family name into a file path, followed by a FamilyLoaderUtilities call; the
 * model's OverwriteParameters flag picks the loader variant. The batch overload groups error-log
 * entries by family, loads each type under a progress display, and reports how many types loaded.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using CommonTypeInfoBase = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.CommonTypeInfoBase;
using OriginalTypeInfoNotFoundInCurrentProject =
    EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OriginalTypeInfoNotFoundInCurrentProject;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Library;

/// <summary>
/// Init runs in every constructor path before any Load method can be called, so FindFamily always
/// runs after Init.
/// </summary>
public class LoadMissingTypesFromLibraryService : RfaFilesInDirectories
{
    private readonly Document _doc;
    private readonly Transaction _transaction;
    /// <summary>
    /// Built once per instance. Its item lists feed Init, and its OverwriteParameters flag decides
    /// which loader both single Load methods call.
    /// </summary>
    private readonly MultiSelcectModel<string> _loadFramingFamiliesModel;

    /// <summary>
    /// Chains to the parameterless constructor first, so the library model is built and Init has
    /// run before the document is stored; an instance made with the parameterless constructor has
    /// no document.
    /// </summary>
    public LoadMissingTypesFromLibraryService(Document doc, Transaction transaction) : this()
    {
        _doc = doc;
        _transaction = transaction;
    }

    public LoadMissingTypesFromLibraryService()
    {
        _loadFramingFamiliesModel =
            LoadFramingTypesFromLibraryService.GetLoadFamiliesViewModel(LoadFramingTypesFromLibraryService
                .GetPathToFamiyLibraryDatabase(), false);

        // Standard items come first and custom items are appended after them, so Init receives
        // both lists in that order.
        var asm = _loadFramingFamiliesModel.Items.Items.Select(x => x.Item).ToList();
        asm.AddRange(_loadFramingFamiliesModel.CustomItems.Items.Select(x => x.Item));
        
        Init(asm);
    }

    /// <summary>
    /// These wrappers pass only the family name. A null typeInfo becomes a null name, which the
    /// string overload turns into false without searching.
    /// </summary>
    internal bool Load(CommonTypeInfoBase typeInfo) => Load(typeInfo?.TypeFamilyName);
    internal bool Load(OriginalTypeInfoNotFoundInCurrentProject typeInfo) => Load(typeInfo?.TypeFamilyName);

    public bool Load(SerializedType typeInfo) => Load(typeInfo?.TypeFamilyName);

    /// <summary>
    /// Collects distinct type names per family from the log, loads each pair through Load(family,
    /// type), and shows how many types loaded.
    /// </summary>
    internal void Load(List<AssemblyErrorLogItemFraming> logItems)
    {
        var data = new Dictionary<string, HashSet<string>>();

        foreach (var item in logItems)
        {
            var familyName = string.Empty;
            var typeName = string.Empty;

            // Priority is TypeInfo, then TypeInfo2, then TypeInfo3, and only the first non-null
            // one is read. In the first two, the OriginallyNotFoundInProject names win over the
            // outer names.
            if (item.TypeInfo != null)
            {
                if (item.TypeInfo.OriginallyNotFoundInProject != null)
                {
                    familyName = item.TypeInfo.OriginallyNotFoundInProject.TypeFamilyName;
                    typeName = item.TypeInfo.OriginallyNotFoundInProject.TypeName;
                }
                else
                {
                    familyName = item.TypeInfo.TypeFamilyName;
                    typeName = item.TypeInfo.TypeName;
                }
            }
            else if (item.TypeInfo2 != null)
            {
                if (item.TypeInfo2.OriginallyNotFoundInProject != null)
                {
                    familyName = item.TypeInfo2.OriginallyNotFoundInProject.TypeFamilyName;
                    typeName = item.TypeInfo2.OriginallyNotFoundInProject.TypeName;
                }
                else
                {
                    familyName = item.TypeInfo2.TypeFamilyName;
                    typeName = item.TypeInfo2.TypeName;
                }
            }
            else if (item.TypeInfo3 != null)
            {
                familyName = item.TypeInfo3.TypeFamilyName;
                typeName = item.TypeInfo3.TypeName;
            }

            // Entries with a blank family or type name are dropped. The HashSet removes repeats,
            // so three log items for family A, type 1 load A/1 once.
            if (!string.IsNullOrWhiteSpace(familyName) && !string.IsNullOrWhiteSpace(typeName))
            {
                if (!data.ContainsKey(familyName))
                {
                    data[familyName] = new HashSet<string>();
                }

                data[familyName].Add(typeName);
            }
        }

        // With nothing to load, this returns before any progress display or message appears.
        if (!data.Any()) return;

        try
        {
            var count = 0;
            foreach (var pair in data)
            {
                var familyName = pair.Key;
                // The progress display is requested again for each family. The status line names
                // the family and the comment names the current type.
                ProgressUtilities.ShowProgress(Localization.GetString("labelLoadMissingTypesFromLibraries"), true, false);
                ProgressUtilities.SetStatus(string.Format(Localization.GetString("globalCaptionLoadingItem"), familyName));
                foreach (var typeName in pair.Value)
                {
                    ProgressUtilities.SetComment(string.Format(Localization.GetString("globalCaptionLoadingFamilySymbol"), typeName));

                    if (Load(familyName, typeName))
                    {
                        // Counts loaded types, not families: one family with two loaded types adds
                        // 2.
                        count++;
                    }
                }
            }

            MessageBoxUtilities.ShowMessage1(
                string.Format(Localization.GetString("globalCaptionLoadedMissingFamilyTypesCount"), count),
                MessageBoxIcon.Information);
        }
        catch
        {
            // ignored
        }
        finally
        {
            // Hide is in finally, so the progress display closes even when loading or the message
            // throws. An exception skips the count message.
            ProgressUtilities.Hide(true);
        }
    }

    /// <summary>
    /// Returns true only when the family name is non-blank, FindFamily gives a non-blank path and
    /// the loader returns a FamilySymbol. Any exception becomes false.
    /// </summary>
    public bool Load(string familyName, string typeName)
    {
        if (!string.IsNullOrWhiteSpace(familyName))
        {
            var path = FindFamily(familyName);

            if (!string.IsNullOrWhiteSpace(path))
            {
                try
                {
                    FamilySymbol reultType = null;

                    if (_loadFramingFamiliesModel.OverwriteParameters)
                    {
                        reultType = FamilyLoaderUtilities.LoadFamilySymbolOverwriteParameters(_doc, path, typeName);
                    }
                    else
                    {
                        reultType =
                            FamilyLoaderUtilities.LoadFamilySymbolDoNotOverwriteParameters(_doc, path, typeName);
                    }

                    return reultType != null;
                }
                catch
                {
                    // ignored
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Loads the whole family file. Unlike the type overload, success is read from the
    /// LoadFamilyResult the loader writes back, not from a returned object.
    /// </summary>
    public bool Load(string familyName)
    {
        if (!string.IsNullOrWhiteSpace(familyName))
        {
            var path = FindFamily(familyName);

            if (!string.IsNullOrWhiteSpace(path))
            {
                try
                {
                    var loadResult = default(LoadFamilyResult);
                    if (_loadFramingFamiliesModel.OverwriteParameters)
                    {
                        FamilyLoaderUtilities.LoadFamilyOverwriteExisting(_doc, path, false, ref loadResult, string.Empty);
                    }
                    else
                    {
                        FamilyLoaderUtilities.LoadFamilyDoNotOverwriteParameters(_doc, path, false,
                            ref loadResult, string.Empty);
                    }

                    // Only LoadedByFamilyWithSameParametersOverwritten counts as success. Any
                    // other result, including the default value when loadResult is left unchanged,
                    // returns false.
                    return loadResult == LoadFamilyResult.LoadedByFamilyWithSameParametersOverwritten;
                }
                catch
                {
                    // ignored
                }
            }
        }

        return false;
    }
}
