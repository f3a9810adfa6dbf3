/*
 * Builds and serves a static, process-wide cache of Revit element types for the smart-details
 * forms. ConstructCache gathers family symbols, fabrication hangers, connection types and MEP
 * curve types from every document returned by GetAllDocuments. From these it fills a name-sorted
 * list of supported detail symbols, that list grouped by category id, a connection-type list with
 * a placeholder entry, and a map from family name to type name. Public getters and
 * CheckElementInDocument first call ConstructCacheIfEmpty, which rebuilds from DetailSettings.doc
 * whenever the name map has no keys. AddToCache merges a newly loaded family into the existing
 * collections, and ClearCache drops everything, including the template project used to load
 * missing families.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Utilities.Comparers;
using EltaTo.CollectionExtensions;
using EltaTo.Utilities.Extensions;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public static class SmartDetailsCacheController
    {
        /// <summary>
        /// Maps a family name, then a type name, to the first element type added with that pair.
        /// ConstructCacheIfEmpty tests its key count to decide whether to rebuild.
        /// </summary>
        private static Dictionary<string, Dictionary<string, Element>> _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
        /// <summary>
        /// Supported detail symbols from all collected documents, kept sorted by name with
        /// AlphanumComparatorFast.
        /// </summary>
        private static List<ElementAndIdAndName> _allSymbols = new List<ElementAndIdAndName>();
        /// <summary>
        /// Detail symbols grouped by category id value; lookups cast a BuiltInCategory to long to
        /// match these keys. Fabrication hangers get their own entry, which FillFabricationHangers
        /// fills.
        /// </summary>
        private static Dictionary<long, List<ElementAndIdAndName>> _symbolsByCategory = new Dictionary<long, List<ElementAndIdAndName>>();
        /// <summary>
        /// Types offered for connection searching. After a build it holds a placeholder entry with
        /// a null element and InvalidElementId, plus the collected connection types.
        /// </summary>
        private static List<ElementAndIdAndName> _connectionSearchingTypes = new List<ElementAndIdAndName>();

        /// <summary>
        /// Created on each build and used by the settings-based CheckElementInDocument overloads to
        /// find and load families the active document lacks; null after ClearCache until the next
        /// build.
        /// </summary>
        private static TemplateProjectInstance _templateProject = null;

        /// <summary>
        /// Does nothing for a null document. Any exception is swallowed, so a failure leaves the
        /// cache filled only up to that point; if the name map is still empty, the next
        /// ConstructCacheIfEmpty call repeats the whole build.
        /// </summary>
        public static void ConstructCache(Document doc)
        {
            if (doc != null)
            {
                try
                {
                    // Resetting first gives the rebuild empty collections; lists handed to callers
                    // earlier are separate objects and keep their old contents.
                    ClearCache();
                    _templateProject = new TemplateProjectInstance();

                    List<Document> docs = doc.GetAllDocuments();

                    var symbols = GetSymbols(docs);

                    // Symbols are collected for detail and connection categories together, but
                    // only those IsSuppordedDetail accepts enter the detail list; the full set
                    // still feeds the name map at the end.
                    foreach (var symbol in symbols.Where(SmartDetailSupportedCategories.IsSuppordedDetail))
                    {
                        _allSymbols.Add(new ElementAndIdAndName(symbol, symbol.Id, symbol.GetFamilyAndTypeName()));
                    }

                    _allSymbols = _allSymbols.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                    // Runs before grouping, so the hanger key already exists; any sorted symbol of
                    // that category met below is appended to the hanger list instead of creating a
                    // new key.
                    FillFabricationHangers(docs);

                    // Grouping walks the already sorted list, so each per-category list stays in
                    // name order.
                    foreach (var elmWithIdandName in _allSymbols)
                    {
                        if (!_symbolsByCategory.ContainsKey(elmWithIdandName.Elem.Category.Id.IntOrLong()))
                        {
                            _symbolsByCategory.Add(elmWithIdandName.Elem.Category.Id.IntOrLong(), new List<ElementAndIdAndName>());
                        }
                        _symbolsByCategory[elmWithIdandName.Elem.Category.Id.IntOrLong()].Add(elmWithIdandName);
                    }

                    // The placeholder has no element and takes its name from the localized "cNone"
                    // string.
                    _connectionSearchingTypes = new List<ElementAndIdAndName>
                    {
                        new ElementAndIdAndName(null, ElementId.InvalidElementId, Ac.Mui.Localization.GetString("cNone"))
                    };
                    // Connection types are appended in per-document order; the overall order comes
                    // from the sort further down.
                    GetConnectionElements(docs).ForEach(x =>
                    {
                        _connectionSearchingTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName(false)));
                    });

                    // When the setting allows it, detail symbols in the additional point-based
                    // categories also count as connection types. Their ids may repeat ids already
                    // added, and the distinct step removes the repeats.
                    if (SmartDetailsGlobalSettings.FindConnectionsAllowPointBasedStrConnections())
                    {
                        _connectionSearchingTypes
                            .AddRange(_allSymbols.FindAll(x =>
                                x.Elem.IsElementOfCategory(SmartDetailsGlobalSettings
                                    .AdditionalPointBasedConnetionCategories)));
                    }

                    // Deduplicated by element id and then sorted by name, so the placeholder ends
                    // up wherever its localized name falls.
                    _connectionSearchingTypes = _connectionSearchingTypes
                        .DistinctByExt(x => x.ElementID).OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();

                    // The name map takes every collected symbol, not only supported details, plus
                    // pipe, conduit, cable tray and duct types, so name-based lookups can also
                    // resolve MEP curve types.
                    AddToCahcedDictionary(symbols);
                    AddToCahcedDictionary(docs.GetElementsOfClass<PipeType>());
                    AddToCahcedDictionary(docs.GetElementsOfClass<ConduitType>());
                    AddToCahcedDictionary(docs.GetElementsOfClass<CableTrayType>());
                    AddToCahcedDictionary(docs.GetElementsOfClass<DuctType>());
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Hanger types come from TestFabrication rather than the symbol collector, and only those
        /// whose element type returns a 128×128 preview image are kept.
        /// </summary>
        private static void FillFabricationHangers(List<Document> docs)
        {
            var hangers =  TestFabrication.GetFabricationHangerTypes(docs);

            // ConstructCache clears the map first, so this key is added once per build.
            _symbolsByCategory.Add(Convert.ToInt32(BuiltInCategory.OST_FabricationHangers), new List<ElementAndIdAndName>());

            var existingHangers = _symbolsByCategory[Convert.ToInt32(BuiltInCategory.OST_FabricationHangers)];

            foreach (var hanger in hangers)
            {
                if (hanger.GetElementType().GetPreviewImage(new System.Drawing.Size(128, 128)) != null)
                {
                    existingHangers.Add(new ElementAndIdAndName(hanger, hanger.Id, hanger.GetFamilyAndTypeNameFromParameter()));
                }
            }

            // Sorted before duplicate names are removed, so hangers that share a display name,
            // such as the same type in two documents, collapse to one entry.
            existingHangers = existingHangers.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
            existingHangers = existingHangers.DistinctByExt(x => x.Name).ToList();
            // Both LINQ steps create new lists, so the result must be written back; the key no
            // longer holds the list fetched earlier.
            _symbolsByCategory[Convert.ToInt32(BuiltInCategory.OST_FabricationHangers)] = existingHangers;
        }

        /// <summary>
        /// Queries element types, not instances, of the connection categories in each document and
        /// concatenates them. Each document's block is sorted by name, but the combined list is not
        /// sorted as a whole.
        /// </summary>
        private static List<Element> GetConnectionElements(List<Document> docs)
        {
            List<Element> elements = new List<Element>();
            foreach (var doc in docs)
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);

                elements.AddRange(collector.WherePasses(new ElementMulticategoryFilter(GetConnetionCategories())).WhereElementIsElementType().OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ThenBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList());
            }

            return elements;
        }

        /// <summary>
        /// Built-in categories always treated as connection categories in addition to those from
        /// settings; the last entry is given by its raw numeric value.
        /// </summary>
        private static List<BuiltInCategory> CategorriesTypes = new List<BuiltInCategory>
        {
            BuiltInCategory.OST_StructuralFraming,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_GenericModel,
            BuiltInCategory.OST_StructuralColumns,
            BuiltInCategory.OST_Windows,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Roofs,
            BuiltInCategory.OST_Walls,
            (BuiltInCategory)(-2000269)
        };

        /// <summary>
        /// Appends to the settings list each category from CategorriesTypes that the list does not
        /// already hold, so none of them appears twice.
        /// </summary>
        private static List<BuiltInCategory> GetConnetionCategories()
        {
            var connectionCategories = SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories();
             connectionCategories.AddRange(CategorriesTypes.FindAll(x => connectionCategories.All(y => y != x)));

            return connectionCategories;
        }

        /// <summary>
        /// Collects only FamilySymbols whose category is among the detail-name map keys or the
        /// connection categories from settings. Distinct removes categories that appear in both
        /// sources, and the category list does not depend on the document being scanned.
        /// </summary>
        private static List<FamilySymbol> GetSymbols(List<Document> docs)
        {
            List<FamilySymbol> symbols = new List<FamilySymbol>();

            foreach (var doc in docs)
            {
                FilteredElementCollector collector = new FilteredElementCollector(doc);

                List<BuiltInCategory> bics = 
                    SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.Concat(
                    SmartDetailsGlobalSettings.GetSmartDetailsConnectionCategories()).Distinct().ToList();

                symbols.AddRange(collector.OfClass(typeof(FamilySymbol)).WherePasses(new ElementMulticategoryFilter(bics)).Cast<FamilySymbol>().ToList());
            }

            return symbols;
        }

        /// <summary>
        /// Replaces each collection with a new empty one instead of clearing it, so lists already
        /// handed out are left alone. The empty name map makes the next getter call rebuild.
        /// </summary>
        public static void ClearCache()
        {
            _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
            _allSymbols = new List<ElementAndIdAndName>();
            _symbolsByCategory = new Dictionary<long, List<ElementAndIdAndName>>();
            _connectionSearchingTypes = new List<ElementAndIdAndName>();
            _templateProject = null;
        }

        /// <summary>
        /// When two types share both family and type name, for instance the same type in a host and
        /// a linked document, the first one added stays and later ones are ignored.
        /// </summary>
        private static void AddToCahcedDictionary<T>(List<T> symbols) where T : ElementType
        {
            foreach (var element in symbols)
            {
                var el = (ElementType)element;
                if (!_familyNameToTypeName.ContainsKey(el.FamilyName))
                {
                    _familyNameToTypeName.Add(el.FamilyName, new Dictionary<string, Element>());
                }
                if (!_familyNameToTypeName[el.FamilyName].ContainsKey(el.Name))
                {
                    _familyNameToTypeName[el.FamilyName][el.Name] = el;
                }
            }
        }

        /// <summary>
        /// Returns a shallow copy: callers may reorder or filter it without touching the cache, but
        /// the entries themselves are shared.
        /// </summary>
        public static List<ElementAndIdAndName> GetLineBasedStructuralTypesFina()
        {
            ConstructCacheIfEmpty();
            return _connectionSearchingTypes.ToList();
        }

        /// <summary>
        /// For one category the cached order, already sorted by name, is kept. For several
        /// categories the concatenation is sorted again: categories A then B give A's names
        /// followed by B's until the final sort interleaves them.
        /// </summary>
        public static List<ElementAndIdAndName> GetNonFilteredElementsByCategory(Document doc,List<BuiltInCategory> bics,bool onlyFromCurrentDocument)
        {
            ConstructCacheIfEmpty();
            List<ElementAndIdAndName> selectedCategories = new List<ElementAndIdAndName>();

            foreach (var bic in bics)
            {
                List<ElementAndIdAndName> symbols = new List<ElementAndIdAndName>();
                // TryGetValue sets the local to null when the category has no key, so the list
                // created above is discarded and the null check is required.
                _symbolsByCategory.TryGetValue((long)bic, out symbols);

                if (symbols != null)
                {
                    if (onlyFromCurrentDocument)
                    {
                        selectedCategories.AddRange(symbols.Where(s => s?.Elem?.Document.IsDocumentsEqual(doc) == true));
                    }
                    else
                    {
                        selectedCategories.AddRange(symbols);
                        
                    }
                }
            }

            if (bics.Count == 1)
            {
                return selectedCategories;
            }
            return selectedCategories.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
        }

        /// <summary>
        /// Returns null when either name is absent. A null name makes Dictionary.ContainsKey throw
        /// ArgumentNullException, which the catch turns into a null result.
        /// </summary>
        private static Element GetSymbolByFamilyAndTypeName(string familyName, string typeName)
        {
            try
            {
                if (_familyNameToTypeName.ContainsKey(familyName) && _familyNameToTypeName[familyName].ContainsKey(typeName))
                {
                    return _familyNameToTypeName[familyName][typeName];
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Looks the stored type up in the active document only. If no valid element is found, the
        /// template project finds it and loads its family into DetailSettings.doc, and
        /// ConstructCacheIfEmpty is what recreates that project after a ClearCache.
        /// </summary>
        public static Element CheckElementInDocument(DetailSettings detailSettings)
        {
            Element el = CheckElementInDocument(DetailSettings.doc, detailSettings.FamilySymboUID, detailSettings.FamilyName, detailSettings.FamilyTypeName, detailSettings.SelectCategory.ToBuiltinCategories(), true);
            if (el == null)
            {
                ConstructCacheIfEmpty();
                el = _templateProject.FindElementInTemplateDocumentAndLoadFamily(DetailSettings.doc, detailSettings.FamilySymboUID, detailSettings.FamilyName, detailSettings.FamilyTypeName, detailSettings.SelectCategory.ToBuiltinCategories());
            }
            return el;
        }

        /// <summary>
        /// Works like the DetailSettings overload, but the uid lookup also covers linked documents
        /// and the categories come straight from the connection settings.
        /// </summary>
        public static Element CheckElementInDocument(ConnTypeSettings connTypeSettings)
        {
            Element el = CheckElementInDocument(DetailSettings.doc, connTypeSettings.FamilySymboUID, connTypeSettings.FamilyName, connTypeSettings.FamilyTypeName, connTypeSettings.Categories, false);
            if (el == null)
            {
                ConstructCacheIfEmpty();
                el = _templateProject.FindElementInTemplateDocumentAndLoadFamily(DetailSettings.doc, connTypeSettings.FamilySymboUID, connTypeSettings.FamilyName, connTypeSettings.FamilyTypeName, connTypeSettings.Categories);
            }

            return el;
        }

        /// <summary>
        /// Resolution order is uid first; when the uid resolves, the name test alone decides and no
        /// name fallback follows. Only when the uid finds nothing are the names looked up in the
        /// cache, first as family/type and then swapped for values stored in reverse order. Every
        /// hit must also pass the category check.
        /// </summary>
        public static Element CheckElementInDocument(Document doc, string uid, string familyName,string typeName, IEnumerable<BuiltInCategory> validCategories, bool checkInCurrentDocumentOnly)
        {
            if (doc != null)
            {
                Element el;

                if (checkInCurrentDocumentOnly)
                {
                    el = CollectorUtils.GetElement(doc, uid);
                }
                else
                {
                    el = doc.GetElementFromDocumentOrLinkedDocuments(uid);
                }

                if (el != null)
                {
                    if (el is FamilySymbol)
                    {
                        var fs = (el as FamilySymbol);
                        // A symbol passes if either name matches or either stored name is empty;
                        // family "Beam" with type "" accepts any symbol the uid finds. The
                        // instance and plain-type branches compare only the family name.
                        if (fs.Family.Name == familyName || fs.Name == typeName || familyName == "" || typeName == "")
                        {
                            return ValidateCategory(el, validCategories);
                        }
                    }
                    else if(el is FamilyInstance)
                    {
                        if (((el as FamilyInstance).Symbol.Family).Name == familyName)
                        {
                            return ValidateCategory(el, validCategories);
                        }
                    }
                    else if(el is ElementType)
                    {
                        if ((el as ElementType).FamilyName == familyName)
                        {
                            return ValidateCategory(el, validCategories);
                        }
                    }

                    return null;
                }

                // The name map holds types from every document GetAllDocuments returned, so this
                // fallback is not limited to doc even when checkInCurrentDocumentOnly is true.
                ConstructCacheIfEmpty();
                el = GetSymbolByFamilyAndTypeName(familyName, typeName);
                if (el != null)
                {
                    return ValidateCategory(el, validCategories);
                }

                el = GetSymbolByFamilyAndTypeName(typeName, familyName);
                if (el != null)
                {
                    return ValidateCategory(el, validCategories);
                }
            }
            return null;
        }

        /// <summary>
        /// A null element stays null, and an element outside validCategories also becomes null, so
        /// callers cannot tell a category mismatch from a missing element.
        /// </summary>
        private static Element ValidateCategory(Element element, IEnumerable<BuiltInCategory> validCategories)
        {
            if (element != null && !element.IsElementOfCategory(validCategories))
            {
                return null;
            }

            return element;
        }

        /// <summary>
        /// The build counts as done once it has filled the name map. A build that leaves the map
        /// empty, such as one with a null document or one that failed, is retried on every call.
        /// </summary>
        private static void ConstructCacheIfEmpty()
        {
            if (_familyNameToTypeName.Keys.Count == 0)
            {
                ConstructCache(DetailSettings.doc);
            }
        }

        /// <summary>
        /// Resolves each symbol id within the family's own document and keeps only results that are
        /// element types before merging them.
        /// </summary>
        public static void AddToCache(Family family)
        {
            if (family != null)
            {
                var newElements = family.GetFamilySymbolIds().Select(x => family.Document.GetElement(x)).Where(x=>x!=null)
                .Select(x => x as ElementType)
                .Where(x => x != null).ToList();
                AddToCache(newElements);
            }
        }

        /// <summary>
        /// Updates the collections in place rather than rebuilding: the name map first, outside the
        /// try, then the detail list and category groups. Ids are checked against this batch, not
        /// against entries already in _allSymbols. If the cache was empty, filling the name map
        /// here means ConstructCacheIfEmpty will not run a full build afterwards.
        /// </summary>
        private static void AddToCache<T>(List<T> symbols) where T : ElementType
        {
            if (symbols != null)
            {
                AddToCahcedDictionary(symbols);
                try
                {
                    List<ElementAndIdAndName> newSymbols = new List<ElementAndIdAndName>();

                    foreach (var s in symbols.Where(SmartDetailSupportedCategories.IsSuppordedDetail))
                    {
                        if (newSymbols.All(x => x.ElementID != s.Id))
                        {
                            newSymbols.Add(new ElementAndIdAndName(s, s.Id, s.GetFamilyAndTypeName()));
                        }
                    }

                    if (newSymbols.Any())
                    {
                        _allSymbols.AddRange(newSymbols);
                        // The whole detail list is re-sorted, while the per-category lists below
                        // are only appended to, so new entries land at their ends.
                        _allSymbols = _allSymbols.OrderBy(x => x.Name, new AlphanumComparatorFast<string>(false)).ToList();
                    }

                    foreach (var elmWithIdandName in newSymbols)
                    {
                        if (!_symbolsByCategory.ContainsKey(elmWithIdandName.Elem.Category.Id.IntOrLong()))
                        {
                            _symbolsByCategory.Add(elmWithIdandName.Elem.Category.Id.IntOrLong(), new List<ElementAndIdAndName>());
                        }
                        _symbolsByCategory[elmWithIdandName.Elem.Category.Id.IntOrLong()].Add(elmWithIdandName);
                    }
                }
                catch
                {
                }
            }
        }
    }
}
