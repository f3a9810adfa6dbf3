/*
 * Caches element types from a single Revit document so the smart-details forms can list them and
 * find them by name. ConstructCache collects family symbols in the supported detail categories,
 * narrows and sorts them into FamilySymbol lists, and wraps each one as an ElementAndIdAndName. It
 * also collects element types in CategorriesTypes and fills a lookup from family name to type name
 * with the symbols and the pipe, conduit, cable tray and duct types. Every public getter and the
 * name lookup first call ConstructCacheIfEmpty, which rebuilds everything only while that lookup
 * has no family keys. AddToCache(Family) adds to the lookup alone.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using EltaTo.Repository;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Utilities.Comparers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsCacheControllerInstance
    {
        private Document _doc;
        /// <summary>
        /// Outer key is ElementType.FamilyName and inner key is the type Name. A name pair that is
        /// already present is never overwritten, so the first type added wins. Its key count alone
        /// decides whether the cache counts as built.
        /// </summary>
        private Dictionary<String, Dictionary<string, Element>> _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
        private List<FamilySymbol> _nonFilteredElementsLineBased = new List<FamilySymbol>();
        private List<FamilySymbol> _nonFilteredElements = new List<FamilySymbol>();
        private List<Element> _nonFilteredConnectionElements = new List<Element>();
        /// <summary>
        /// Each list in these pairs is filled from the same source list, so both lists in a pair
        /// hold the same entries as separate instances.
        /// </summary>
        private List<ElementAndIdAndName> _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _pointbasedtructuralTypesLineBased = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _allStructuralTypes = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
        private List<ElementAndIdAndName> _linetbasedtructuralTypes = new List<ElementAndIdAndName>();

        /// <summary>
        /// The categories GetConnectionElements uses. The list is public and mutable, and a change
        /// only shows up after the cache is rebuilt.
        /// </summary>
        public List<BuiltInCategory> CategorriesTypes = new List<BuiltInCategory>()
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
            BuiltInCategory.OST_Parts,
        };

        public SmartDetailsCacheControllerInstance(Document doc)
        {

            _doc = doc;
        }

        public void ConstructCache()
        {

            // Every exception is swallowed. Lists filled before a failure keep their entries, and
            // if the lookup is still empty the next getter tries the whole rebuild again.
            try
            {
                // The family-to-type map and the lists below are cleared and rebuilt here.
                ClearCache();
                _familyNameToTypeName = new Dictionary<string, Dictionary<string, Autodesk.Revit.DB.Element>>();
                // The helpers take a list of documents, so the cache's single document is wrapped
                // in one.
                var docs = new List<Document>() { _doc };
                var symbols = GetSymbols(docs);
                // Ordered by family name and then by type name with AlphanumComparatorFast. The
                // same ordering is used on the next line.
                _nonFilteredElementsLineBased = symbols.FindAll(x => x.IsElementOfCategory(BuiltInCategory.OST_StructuralFraming)).OrderBy(x => x.Family.Name, new AlphanumComparatorFast<string>()).ThenBy(x => x.Name, new AlphanumComparatorFast<string>()).ToList();
                // Keeps only the symbols that SmartDetailSupportedCategories.IsSuppordedDetail
                // accepts, from the same collected set.
                _nonFilteredElements = symbols.FindAll(x => Model.Configurations.SmartDetailSupportedCategories.IsSuppordedDetail(x)).OrderBy(x => x.Family.Name, new AlphanumComparatorFast<string>()).ThenBy(x => x.Name, new AlphanumComparatorFast<string>()).ToList();
                _nonFilteredConnectionElements = GetConnectionElements(docs);

                _nonFilteredElementsLineBased.ForEach(x => _allStructuralTypesLineBased.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName())));
                _nonFilteredElementsLineBased.ForEach(x => _pointbasedtructuralTypesLineBased.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName())));
                
                _nonFilteredElements.ForEach(x => _allStructuralTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName())));
                _nonFilteredElements.ForEach(x => _pointbasedtructuralTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName())));
                _nonFilteredConnectionElements.ForEach(x => _linetbasedtructuralTypes.Add(new ElementAndIdAndName(x, x.Id, x.GetFamilyAndTypeName(false))));
                // Symbols go into the lookup before the MEP types. If a pipe, conduit, cable tray
                // or duct type has the same family and type name as a symbol, the symbol is kept.
                AddToCahcedDictionary(symbols);
                AddToCahcedDictionary( docs.GetElementsOfClass<PipeType>());
                AddToCahcedDictionary( docs.GetElementsOfClass<Autodesk.Revit.DB.Electrical.ConduitType>());
                AddToCahcedDictionary( docs.GetElementsOfClass<Autodesk.Revit.DB.Electrical.CableTrayType>());
                AddToCahcedDictionary( docs.GetElementsOfClass<Autodesk.Revit.DB.Mechanical.DuctType>());
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Collects element types, not placed instances, in CategorriesTypes, sorted by Name. Each
        /// document's results are sorted separately and then appended, so the order holds within
        /// one document only.
        /// </summary>
        private List<Element> GetConnectionElements(List<Document> docs)
        {
            var list = new List<Element>();
            foreach (var doc in docs)
            {
                var col = new FilteredElementCollector(doc);
                var elements = col.WherePasses(new Autodesk.Revit.DB.ElementMulticategoryFilter(CategorriesTypes)).WhereElementIsElementType().OrderBy(x => x.Name, new AlphanumComparatorFast<string>()).ThenBy(x=>x.Name, new AlphanumComparatorFast<string>()).ToList();
                
                list.AddRange(elements);
                
            }
            return list;
        }

        /// <summary>
        /// Collects FamilySymbols whose category is a key of DetailCategoryToNameMap. They are left
        /// unsorted, and ConstructCache sorts them.
        /// </summary>
        List<FamilySymbol> GetSymbols(List<Document> docs)
        {
            var list = new List<FamilySymbol>();
            foreach (var doc in docs)
            {
                var col = new FilteredElementCollector(doc);
                var elements = col.OfClass(typeof(FamilySymbol)).WherePasses(new Autodesk.Revit.DB.ElementMulticategoryFilter(Model.Configurations.SmartDetailSupportedCategories.DetailCategoryToNameMap.Keys.ToList())).Cast<FamilySymbol>().ToList();
                list.AddRange(elements);
            }
            return list;
        }

        /// <summary>
        /// Assigns fresh collections instead of clearing the old ones. Lists a caller already got
        /// by reference keep their old contents. The lookup is left empty, so the next getter
        /// rebuilds.
        /// </summary>
        public void ClearCache()
        {
            _familyNameToTypeName = new Dictionary<string, Dictionary<string, Element>>();
            
                _nonFilteredElementsLineBased = new List<FamilySymbol>();
                _nonFilteredElements = new List<FamilySymbol>();
                _nonFilteredConnectionElements = new List<Element>();
                _allStructuralTypesLineBased = new List<ElementAndIdAndName>();
                _pointbasedtructuralTypesLineBased = new List<ElementAndIdAndName>();
                _allStructuralTypes = new List<ElementAndIdAndName>();
                _pointbasedtructuralTypes = new List<ElementAndIdAndName>();
                _linetbasedtructuralTypes = new List<ElementAndIdAndName>();

        }


        /// <summary>
        /// Groups types by FamilyName and then Name. For example, if two types are both named
        /// "Standard" under family "Pipe Types", only the first one is stored.
        /// </summary>
        private void AddToCahcedDictionary<T>(List<T> symbols) where T : ElementType
        {
            foreach (var symbol in symbols)
            {
                var type = (ElementType)symbol;

                if (!_familyNameToTypeName.ContainsKey(type.FamilyName))
                {
                    _familyNameToTypeName.Add(type.FamilyName, new Dictionary<string, Element>());
                }

                if (!_familyNameToTypeName[type.FamilyName].ContainsKey(type.Name))
                {
                    _familyNameToTypeName[type.FamilyName][type.Name] = type;
                }
            }
        }

        public List<ElementAndIdAndName> GetAllStructuralTypes(bool onlyLineBased)
        {
            ConstructCacheIfEmpty();

            // When onlyLineBased is true the cached list itself is returned, so the caller's
            // changes reach the cache. When it is false the caller gets a copy.
            return onlyLineBased ? _allStructuralTypesLineBased : _allStructuralTypes.ToList();
        }

        public List<ElementAndIdAndName> GetPointBasedStructuralTypes(bool onlyLineBased)
        {
            ConstructCacheIfEmpty();
            return onlyLineBased ? _pointbasedtructuralTypesLineBased : _pointbasedtructuralTypes.ToList();
        }

        public List<ElementAndIdAndName> GetLineBasedStructuralTypes()
        {
            ConstructCacheIfEmpty();
            return _linetbasedtructuralTypes.ToList();
        }

        public List<FamilySymbol> GetNonFilteredElements(bool onlyLineBased, Document doc)
        {
            ConstructCacheIfEmpty();
            return onlyLineBased ? _nonFilteredElementsLineBased.ToList() : _nonFilteredElements.ToList();
        }

        public List<Element> GetNonFilteredConnectionElements(Document doc)
        {
            ConstructCacheIfEmpty();
            // Returns the cached list itself, not a copy.
            return _nonFilteredConnectionElements;
        }


        /// <summary>
        /// Returns null when the family or the type name is missing. A null key makes ContainsKey
        /// throw, and the catch turns that into null too.
        /// </summary>
        private Element GetSymbolByFamilyAndTypeName(string familyName, string typeName)
        {
            try
            {
                if (_familyNameToTypeName.ContainsKey(familyName) &&
                    _familyNameToTypeName[familyName].ContainsKey(typeName))
                {
                    return _familyNameToTypeName[familyName][typeName];
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// doc is only checked for null. The lookup always searches the cache's own document.
        /// </summary>
        public Element CheckElementInDocument(Document doc, string familySymbolUID, string familyName, string typeName)
        {
            if (doc != null)
            {
                ConstructCacheIfEmpty();
                var symbol = GetSymbolByFamilyAndTypeName(familyName, typeName);
                if (symbol != null)
                {
                    return symbol;
                }

                // The second try swaps the two names, so a name pair passed in the wrong order
                // still resolves.
                symbol = GetSymbolByFamilyAndTypeName(typeName, familyName);

                if (symbol != null)
                {
                    return symbol;
                }

            }
            return null;

        }

        /// <summary>
        /// Emptiness is judged only by the lookup's family keys. A document with no matching types
        /// triggers a full rebuild on every call. If AddToCache runs before the first build, the
        /// full build is skipped.
        /// </summary>
        private void ConstructCacheIfEmpty()
        {
            if (_familyNameToTypeName.Keys.Count == 0)
            {
                ConstructCache();
            }
        }

        /// <summary>
        /// Loads each of the family's type ids from the family's document and drops ids that are
        /// not ElementTypes. Only the lookup is updated, not the lists. A null family is ignored.
        /// </summary>
        public void AddToCache(Family family)
        {

            if (family != null)
            {
                AddToCache(family.GetFamilySymbolIds().Select(x => family.Document.GetElement(x) as ElementType).Where(x => x != null).ToList());
            }
        }

        private void AddToCache<T>(List<T> symbols) where T : ElementType
        {
            if (symbols != null)
            {
                AddToCahcedDictionary(symbols);
            }
        }
    }
}
