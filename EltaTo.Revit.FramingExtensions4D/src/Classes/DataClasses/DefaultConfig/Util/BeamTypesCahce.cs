/*
 * Caches the beam and brace family types supplied per structural material and answers type lookups
 * for rule parameters and combo boxes. The constructor builds base maps once: sorted key values,
 * symbols keyed by UniqueId, by family plus type name, and by family name, all grouped by
 * material. Fill, get and find methods then pick either those base maps or a filtered copy. Each
 * filtered copy is built lazily on first use of a filter UID and kept in a per-UID dictionary for
 * later calls. Global settings and the brace and configuration arguments decide whether one
 * material, wood plus steel, or every material is offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using static Autodesk.Revit.DB.SpecTypeId;
using FamilySymbol = Autodesk.Revit.DB.FamilySymbol;
using View = Autodesk.Revit.DB.View;
using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util {
    /// <summary>
    /// Instances are only useful after the list constructor has run, because every map except the
    /// family-name one is dereferenced without a null check.
    /// </summary>
    public class BeamTypesCahce {
        /// <summary>
        /// The lists stored here are the same instances passed in through MaterialClassAndTypes, in
        /// their given order; they feed GetBeamTypes and the presence checks in the fill methods.
        /// </summary>
        public Dictionary<StructuralMaterialType, List<FamilySymbol>> BeamTypesByStrMaterial = null;

        /// <summary>
        /// Pairs of symbol and key value per material, sorted by display value; they are the source
        /// for the filtered key-value caches and for GetCurrentToolValidTypes.
        /// </summary>
        Dictionary<StructuralMaterialType, List<ElementAndKeyValue>> _beamKeyValueAndElementByStrMaterial = null;
        /// <summary>
        /// Unfiltered key values per material, already sorted by display value, used by
        /// FillBeamTypes when the filter UID is empty.
        /// </summary>
        Dictionary<StructuralMaterialType, List<KeyValue>> _beamKeyValueByStrMaterial = null;

        /// <summary>
        /// Filter UID to key value and StrMaterial
        /// </summary>
        private Dictionary<string, Dictionary<StructuralMaterialType, List<KeyValue>>> _filterUidToBeamKeyValueByStrMaterial;

        /// <summary>
        /// Filtered symbol lists per filter UID, filled lazily by GetBeamTypes; an entry is
        /// computed once and reused for every later call with the same UID.
        /// </summary>
        public Dictionary<string, Dictionary<StructuralMaterialType, List<FamilySymbol>>> _filterUidToBeamSymbolsByStrMaterial;

        /// <summary>
        /// Flat UniqueId map across all materials, built after the per-material maps.
        /// </summary>
        public Dictionary<string, FamilySymbolAndDimensions> TypeUniqueIdToSymbolDataMap = null;
        /// <summary>
        /// Per-material UniqueId map, consulted by FindType when
        /// GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID is set.
        /// </summary>
        public Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> TypeUniqueIdToSymbolDataMapp
            = null;

        /// <summary>
        /// Keys are the family name directly followed by the type name, with no separator; FindType
        /// builds its lookup key the same way.
        /// </summary>
        Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> _familyAndTypeNameToSymbolDataMap = null;
        /// <summary>
        /// Used for FindType(), calculated with given filter UID
        /// </summary>
        private Dictionary<string, Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>>> _filterUidToFamilyAndTypeNameToSymbolDataMap;

        /// <summary>
        /// Holds only the first symbol met for each family name within a material, in the input
        /// list order.
        /// </summary>
        Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> _familyNameToSymbolDataMap = null;
        /// <summary>
        /// Used for FindTypeByFamilyName(), calculated with given filter UID
        /// </summary>
        private Dictionary<string, Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>>> _filterUidToFamilyNameToSymbolDataMap;

        /// <summary>
        /// Set by the fill methods and by the name-based find paths before they resolve the filter;
        /// the UniqueId branch of FindType leaves it unchanged.
        /// </summary>
        public TypesFilter LastSeenTypesFilter;

        /// <summary>
        /// Creates an empty cache.
        /// </summary>
        public BeamTypesCahce() {
        }
        /// <summary>
        /// Constructs the cache from the given acceptable types of symbol/beams
        /// </summary>
        /// <param name="materialClassTypes"></param>
        public BeamTypesCahce(List<MaterialClassAndTypes> materialClassTypes) {
            // All maps are filled here; an exception thrown outside the per-symbol try block, such
            // as a duplicate material class, escapes this constructor.
            ConstructCache(materialClassTypes);
        }

        /// <summary>
        /// Fills the cache with the given details
        /// </summary>
        /// <param name="materialClassTypes"></param>
        private void ConstructCache(List<MaterialClassAndTypes> materialClassTypes) {
            // FILTER UID
            _filterUidToBeamKeyValueByStrMaterial = new();
            // The four per-UID caches start empty, so every filtered view is rebuilt lazily from
            // the new base maps.
            _filterUidToBeamSymbolsByStrMaterial = new();
            _filterUidToFamilyNameToSymbolDataMap = new();
            _filterUidToFamilyAndTypeNameToSymbolDataMap = new();

            // BASE
            BeamTypesByStrMaterial = new();
            foreach (MaterialClassAndTypes materialClassAndType in materialClassTypes) {
                // Dictionary.Add throws when two entries share a MaterialClass.
                BeamTypesByStrMaterial.Add(materialClassAndType.MaterialClass, materialClassAndType.MaterialTypes);
            }

            _beamKeyValueByStrMaterial = new();
            _beamKeyValueAndElementByStrMaterial = new();
            TypeUniqueIdToSymbolDataMapp = new Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>>();
            _familyAndTypeNameToSymbolDataMap = new Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>>();
            _familyNameToSymbolDataMap = new Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>>();

            foreach (KeyValuePair<StructuralMaterialType, List<FamilySymbol>> materialTypesPair in BeamTypesByStrMaterial) {
                List<ElementAndKeyValue> elementsAndKeyValues = new();
                Dictionary<string, FamilySymbolAndDimensions> symbolMapForMaterial = new();
                Dictionary<string, FamilySymbolAndDimensions> familyAndTypeNameToSymbolDataMap = new();
                Dictionary<string, FamilySymbolAndDimensions> familyNameToSymbolDataMap = new();

                // Per symbol, an exception at any step leaves the entries added before it in place
                // and skips to the next symbol, so a duplicate name key still keeps its key value
                // and UniqueId entry.
                for (int i = 0; i < materialTypesPair.Value.Count; i++) {
                    try { // in case the item inside is null and throws
                        // The key is the symbol UniqueId and the value its family-and-type display
                        // text, which is what the sorting and the family-name filter act on.
                        elementsAndKeyValues.Add(new ElementAndKeyValue(materialTypesPair.Value[i], new KeyValue(materialTypesPair.Value[i].UniqueId, materialTypesPair.Value[i].GetFamilyAndTypeName())));
                        FamilySymbolAndDimensions fsd = new FamilySymbolAndDimensions(materialTypesPair.Value[i]);
                        // A UniqueId appearing twice in one material list throws here and is
                        // swallowed by the catch below.
                        symbolMapForMaterial.Add(materialTypesPair.Value[i].UniqueId, fsd);
                        familyAndTypeNameToSymbolDataMap.Add(materialTypesPair.Value[i].FamilyName + materialTypesPair.Value[i].Name, fsd);
                        // The guard keeps the first symbol per family name; later types of the
                        // same family add nothing to this map.
                        if (!familyNameToSymbolDataMap.ContainsKey(materialTypesPair.Value[i].FamilyName)) {
                            familyNameToSymbolDataMap.Add(materialTypesPair.Value[i].FamilyName, fsd);
                        }
                    } catch { }
                }

                // Add all KeyValues to by id by material cache
                _beamKeyValueByStrMaterial.Add(materialTypesPair.Key, elementsAndKeyValues.Select(x => x.KeyValue).OrderBy(x => x.Value).ToList());
                // Sorting here means the filtered lists built later from this map keep the
                // display-value order without sorting again.
                _beamKeyValueAndElementByStrMaterial.Add(materialTypesPair.Key, elementsAndKeyValues.OrderBy(x => x.KeyValue.Value).ToList());

                TypeUniqueIdToSymbolDataMapp.Add(materialTypesPair.Key, symbolMapForMaterial);
                _familyAndTypeNameToSymbolDataMap.Add(materialTypesPair.Key, familyAndTypeNameToSymbolDataMap);
                _familyNameToSymbolDataMap.Add(materialTypesPair.Key, familyNameToSymbolDataMap);
            }

            // create none-StrucMatClass dependent family and type cache
            TypeUniqueIdToSymbolDataMap = new();
            // This flattening Add is outside any try block, so a UniqueId listed under two
            // materials throws out of the constructor.
            foreach (KeyValuePair<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> singleMaterialClassTypes in TypeUniqueIdToSymbolDataMapp) {
                foreach (KeyValuePair<string, FamilySymbolAndDimensions> pair in singleMaterialClassTypes.Value) {
                    TypeUniqueIdToSymbolDataMap.Add(pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Fills the cache for the given <see cref="StructuralMaterialType"/>.
        /// 
        /// The word "types" here corresponds to both <see cref="FamilySymbol"/> and <see cref="FamilyInstance"/>
        /// </summary>
        /// <param name="materialClass"></param>
        /// <param name="typesFilter"></param>
        /// <param name="ct"><see cref="ConfigurationType"/></param>
        /// <param name="ruleDefaultBeamType"></param>
        /// <param name="useTypeFilterStrict">Not evaluated.</param>
        public void FillBeamTypes(
            StructuralMaterialType materialClass, TypesFilter typesFilter, ConfigurationType ct,
            RuleParameterExtended ruleDefaultBeamType,
            List<string> familyNameFilter,
            bool useTypeFilterStrict = false, bool brace = false, bool allowMetalAndWoodPlusFilter = false) {
            // The filter instance is resolved against the static document before its UID is taken.
            LastSeenTypesFilter = typesFilter;
            TypesFilterInstance filter = TypesFilterInstance.GetTypesFilterInstance(typesFilter, GLOBAL_SETTINGS.DocumentStatic);
            string filterUid = GetFilterUid(filter, brace, allowMetalAndWoodPlusFilter);

            // if the materialClass does exist, fill the beam types base on it.
            Dictionary<StructuralMaterialType, List<KeyValue>> beamKeyValueByStrMaterial = _beamKeyValueByStrMaterial;
            // An empty or whitespace UID means no filtering, and the unfiltered sorted lists are
            // used.
            if (!string.IsNullOrWhiteSpace(filterUid)) {
                // The filtered view is built once per UID from whichever filter first arrives with
                // it; each list keeps the sorted order of its source.
                if (!_filterUidToBeamKeyValueByStrMaterial.ContainsKey(filterUid)) {
                    Dictionary<StructuralMaterialType, List<KeyValue>> cache = new();
                    foreach (KeyValuePair<StructuralMaterialType, List<ElementAndKeyValue>> item in _beamKeyValueAndElementByStrMaterial) {
                        cache.Add(item.Key, item.Value.Where(x => filter.AllowElement(x.Element)).Select(x => x.KeyValue).ToList());
                    }
                    _filterUidToBeamKeyValueByStrMaterial.Add(filterUid, cache);
                }
                beamKeyValueByStrMaterial = _filterUidToBeamKeyValueByStrMaterial[filterUid];
            }

            // Because & binds tighter than ||, the condition reads as
            // ALLOW_ALL_MATERIAL_TYPES_IN_TYPE_LIST, or (not DETAILS_FILTER_TYPES_BY_MATERIAL and
            // brace), or a siding configuration; any of these offers every material.
            if (GLOBAL_SETTINGS.ALLOW_ALL_MATERIAL_TYPES_IN_TYPE_LIST || !GLOBAL_SETTINGS.DETAILS_FILTER_TYPES_BY_MATERIAL & brace
                || ConfigurationTypeUtils.IsSidingConfiguration(ct)
                ) {
                ruleDefaultBeamType.KeyValues = new();
                foreach (KeyValuePair<StructuralMaterialType, List<KeyValue>> materialAndKeyValues in beamKeyValueByStrMaterial) {
                    ruleDefaultBeamType.KeyValues.AddRange(Filter(materialAndKeyValues.Value, familyNameFilter));
                }
                // Values gathered from all materials are sorted again so the combined list stays
                // in display order.
                ruleDefaultBeamType.KeyValues = ruleDefaultBeamType.KeyValues.OrderBy(x => x.Value).ToList();
            } else {
                // A wood brace is offered wood types followed by steel types; each part is sorted
                // on its own, so the combined list is not re-sorted.
                if (brace && materialClass == StructuralMaterialType.Wood) {
                    ruleDefaultBeamType.KeyValues = new();
                    // Presence is checked on BeamTypesByStrMaterial, which has the same keys as
                    // the base and filtered key-value maps, so the index below finds an entry.
                    if (BeamTypesByStrMaterial.ContainsKey(StructuralMaterialType.Wood)) {
                        ruleDefaultBeamType.KeyValues.AddRange(Filter(beamKeyValueByStrMaterial[StructuralMaterialType.Wood], familyNameFilter));
                    }
                    if (BeamTypesByStrMaterial.ContainsKey(StructuralMaterialType.Steel)) {
                        ruleDefaultBeamType.KeyValues.AddRange(Filter(beamKeyValueByStrMaterial[StructuralMaterialType.Steel], familyNameFilter));
                    }
                } else {
                    // When the material is absent from the cache, KeyValues is not touched and
                    // keeps whatever it held before.
                    if (BeamTypesByStrMaterial.ContainsKey(materialClass)) {
                        ruleDefaultBeamType.KeyValues = new List<KeyValue>(Filter(beamKeyValueByStrMaterial[materialClass], familyNameFilter));
                    }
                }
            }
        }

        /// <summary>
        /// Fills the cache for the given <see cref="StructuralMaterialType"/>.
        /// 
        /// The word "types" here corresponds to both <see cref="FamilySymbol"/> and <see cref="FamilyInstance"/>
        /// </summary>
        /// <param name="materialClass"></param>
        /// <param name="typesFilter"></param>
        /// <param name="ct"><see cref="ConfigurationType"/></param>
        /// <param name="ruleDefaultBeamType"></param>
        /// <param name="useTypeFilterStrict">Not evaluated.</param>
        public void FillBeamTypesWithFamilySymbols(
            StructuralMaterialType materialClass, TypesFilter typesFilter, ConfigurationType ct,
            RuleParameterExtended ruleDefaultBeamType,
            List<string> familyNameFilter,
            bool useTypeFilterStrict = false, bool brace = false, bool allowMetalAndWoodPlusFilter = false) {
            // Works like FillBeamTypes, but hands FamilySymbol objects to the rule combo box
            // instead of building key values.
            LastSeenTypesFilter = typesFilter;
            TypesFilterInstance filter = TypesFilterInstance.GetTypesFilterInstance(typesFilter, GLOBAL_SETTINGS.DocumentStatic);
            string filterUid = GetFilterUid(filter, brace, allowMetalAndWoodPlusFilter);

            List<FamilySymbol> beamTypes = GetBeamTypes(materialClass, ct, filterUid, filter, brace);
            // KeyValues is emptied, so after this call the combo box items are the only list the
            // rule carries.
            ruleDefaultBeamType.KeyValues = new();
            ruleDefaultBeamType.ComboBoxRevitVMDataContext.SetItems(beamTypes, GLOBAL_SETTINGS.DocumentStatic);
        }

        /// <summary>
        /// The filterUid must be the one obtained for the given filter, since cached results are
        /// looked up by UID alone.
        /// </summary>
        public List<FamilySymbol> GetBeamTypes(StructuralMaterialType materialClass, ConfigurationType ct, string filterUid, TypesFilterInstance filter, bool brace = false) {
            // if the materialClass does exist, fill the beam types base on it.
            Dictionary<StructuralMaterialType, List<FamilySymbol>> beamTypesByStrMaterial = BeamTypesByStrMaterial;
            // Same lazy per-UID caching as FillBeamTypes, applied to symbol lists instead of key
            // values.
            if (!string.IsNullOrWhiteSpace(filterUid)) {
                if (!_filterUidToBeamSymbolsByStrMaterial.ContainsKey(filterUid)) {
                    Dictionary<StructuralMaterialType, List<FamilySymbol>> cache = new();
                    foreach (KeyValuePair<StructuralMaterialType, List<FamilySymbol>> item in BeamTypesByStrMaterial) {
                        cache.Add(item.Key, item.Value.Where(x => filter.AllowElement(x)).ToList());
                    }
                    _filterUidToBeamSymbolsByStrMaterial.Add(filterUid, cache);
                }
                beamTypesByStrMaterial = _filterUidToBeamSymbolsByStrMaterial[filterUid];
            }

            List<FamilySymbol> beamTypes = new();
            // Same material choice as in FillBeamTypes, including the operator precedence of &
            // over ||.
            if (GLOBAL_SETTINGS.ALLOW_ALL_MATERIAL_TYPES_IN_TYPE_LIST || !GLOBAL_SETTINGS.DETAILS_FILTER_TYPES_BY_MATERIAL & brace
                || ConfigurationTypeUtils.IsSidingConfiguration(ct)
                ) {
                foreach (KeyValuePair<StructuralMaterialType, List<FamilySymbol>> materialAndTypes in beamTypesByStrMaterial) {
                    beamTypes.AddRange(materialAndTypes.Value);
                }
            } else {
                // A wood brace gets wood symbols then steel symbols; when wood is absent, only
                // steel is added to the empty list.
                if (brace && materialClass == StructuralMaterialType.Wood) {
                    if (BeamTypesByStrMaterial.ContainsKey(StructuralMaterialType.Wood)) {
                        beamTypes = new(beamTypesByStrMaterial[StructuralMaterialType.Wood]);
                    }
                    if (BeamTypesByStrMaterial.ContainsKey(StructuralMaterialType.Steel)) {
                        beamTypes.AddRange(beamTypesByStrMaterial[StructuralMaterialType.Steel]);
                    }
                } else {
                    if (BeamTypesByStrMaterial.ContainsKey(materialClass)) {
                        beamTypes = new(beamTypesByStrMaterial[materialClass]);
                    }
                }
            }

            beamTypes
                .Distinct()
                .ToList();

            // Each branch builds a new list, and an unknown material yields an empty one, so
            // callers can modify the result without touching the caches.
            return beamTypes;
        }

        /// <summary>
        /// Returning an empty string makes callers skip filtering and use the unfiltered base maps.
        /// </summary>
        private static string GetFilterUid(TypesFilterInstance filter, bool brace = false, bool allowMetalAndWoodPlusFilter = false) {
            string filterUid = filter.GetUid();
            // A brace without allowMetalAndWoodPlusFilter drops the filter unless the filter is a
            // TypesFilterInstanceWithAdditionalFilter.
            if (brace && !allowMetalAndWoodPlusFilter && !(filter is TypesFilterInstanceWithAdditionalFilter)) {
                // for modeling we want to show all sort of material types, doesn't matter which is parent.
                filterUid = string.Empty;
            }
            // With ActivateTypesFilter off, only a TypesFilterInstanceWithAdditionalFilter still
            // filters; the find methods reach only this rule, since they pass brace as false.
            if (!GLOBAL_SETTINGS.ActivateTypesFilter && !(filter is TypesFilterInstanceWithAdditionalFilter)) {
                // for modeling we want to show all sort of material types, doesn't matter which is parent.
                filterUid = string.Empty;
            }
            return filterUid;
        }

        /// <summary>
        /// Filters the given <paramref name="keyValues"/> using the family name filter (specified through <paramref name="familyNameFilter"/>)
        /// </summary>
        /// <param name="keyValues"></param>
        /// <returns></returns>
        private IEnumerable<KeyValue> Filter(List<KeyValue> keyValues, List<string> familyNameFilter) {
            // A null or empty filter list returns the input unchanged; otherwise a value is kept
            // when it starts with any entry, so with the list {"Alpha"} the value "Alpha 200"
            // stays and "Beta 200" is dropped.
            if (familyNameFilter?.Any() == true) {
                return keyValues.Where(
                    x => familyNameFilter.Any(filter => x.Value.StartsWith(filter))
                    );
            }
            return keyValues;
        }

        /// <summary>
        /// Returns null when nothing matches or when any step throws, because the whole lookup sits
        /// inside a catch-all.
        /// </summary>
        public FamilySymbol FindType(string typeUid, string familyName, string typeName, StructuralMaterialType mt, TypesFilter typesFilter) {
            FamilySymbol result = null;
            try {
                // In this mode only the UniqueId within material mt is used; the names and the
                // types filter are ignored.
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID) {
                    if (TypeUniqueIdToSymbolDataMapp.TryGetValue(mt, out Dictionary<string, FamilySymbolAndDimensions> symbolsByUid)
                        && symbolsByUid.TryGetValue(typeUid, out FamilySymbolAndDimensions fsd)
                        ) {
                        result = fsd.Symbol;
                    }
                } else {
                    LastSeenTypesFilter = typesFilter;
                    TypesFilterInstance filter = TypesFilterInstance.GetTypesFilterInstance(typesFilter, GLOBAL_SETTINGS.DocumentStatic);
                    // Called with defaults, so only the ActivateTypesFilter rule in GetFilterUid
                    // can clear the UID.
                    string filterUid = GetFilterUid(filter);

                    Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> familyAndTypeNameToSymbolDataMap = _familyAndTypeNameToSymbolDataMap;
                    if (!string.IsNullOrWhiteSpace(filterUid)) {
                        // The filtered name map for this UID is built once, keeping only pairs
                        // whose symbol the filter allows.
                        if (!_filterUidToFamilyAndTypeNameToSymbolDataMap.ContainsKey(filterUid)) {
                            Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> cache = new();
                            foreach (KeyValuePair<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> item in _familyAndTypeNameToSymbolDataMap) {
                                Dictionary<string, FamilySymbolAndDimensions> dictData = item.Value
                                    .Where(pair => filter.AllowElement(pair.Value.Symbol))
                                    .ToDictionary(pair => pair.Key, pair => pair.Value);
                                cache.Add(item.Key, dictData);
                            }
                            _filterUidToFamilyAndTypeNameToSymbolDataMap.Add(filterUid, cache);
                        }
                        familyAndTypeNameToSymbolDataMap = _filterUidToFamilyAndTypeNameToSymbolDataMap[filterUid];
                    }

                    // The key is the family name directly followed by the type name, for example
                    // family "Alpha" and type "200" give "Alpha200", matching how the constructor
                    // built the map.
                    if (familyAndTypeNameToSymbolDataMap.TryGetValue(mt, out Dictionary<string, FamilySymbolAndDimensions> typeMap)
                        && typeMap.TryGetValue(familyName + typeName, out FamilySymbolAndDimensions fsd)) {
                        result = fsd.Symbol;
                    }
                }
            } catch {
            }
            return result;
        }

        /// <summary>
        /// Resolves the stored UID and names, then passes the result, which may be null, to
        /// CheckTypeUtils.SetType; exceptions from either step are swallowed and the result so far
        /// is returned.
        /// </summary>
        public FamilySymbol FindType(SerializedType commonTypeInfo, StructuralMaterialType mt, TypesFilter typesFilter) {
            FamilySymbol result = null;
            try {
                if (commonTypeInfo != null) {
                    result = FindType(commonTypeInfo.TypeUID, commonTypeInfo.TypeFamilyName, commonTypeInfo.TypeName, mt, typesFilter);
                    CheckTypeUtils.SetType(commonTypeInfo, result, true);
                }
            } catch {
            }
            return result;
        }
        /// <summary>
        /// Same lookup as the SerializedType overload, for a CommonTypeInfoBase.
        /// </summary>
        public FamilySymbol FindType(CommonTypeInfoBase commonTypeInfo, StructuralMaterialType mt, TypesFilter typesFilter) {
            FamilySymbol result = null;
            try {
                if (commonTypeInfo != null) {
                    result = FindType(commonTypeInfo.TypeUID, commonTypeInfo.TypeFamilyName, commonTypeInfo.TypeName, mt, typesFilter);
                    CheckTypeUtils.SetType(commonTypeInfo, result, true);
                }
            } catch {
            }
            return result;
        }

        /// <summary>
        /// Unlike FindType, these overloads have no try block, so exceptions from the lookup or
        /// from SetType reach the caller.
        /// </summary>
        public FamilySymbol FindTypeByFamilyName(SerializedType commonTypeInfo, StructuralMaterialType mt, TypesFilter typesFilter) {
            if (commonTypeInfo != null) {
                FamilySymbol result = FindTypeByFamilyName(commonTypeInfo.TypeFamilyName, mt, typesFilter);
                CheckTypeUtils.SetType(commonTypeInfo, result, true);
                return result;
            }
            return null;
        }
        public FamilySymbol FindTypeByFamilyName(CommonTypeInfoBase commonTypeInfo, StructuralMaterialType mt, TypesFilter typesFilter) {
            if (commonTypeInfo != null) {
                FamilySymbol result = FindTypeByFamilyName(commonTypeInfo.TypeFamilyName, mt, typesFilter);
                CheckTypeUtils.SetType(commonTypeInfo, result, true);
                return result;
            }
            return null;
        }
        /// <summary>
        /// Returns the first cached symbol of the family within material mt, after applying the
        /// types filter as FindType does.
        /// </summary>
        public FamilySymbol FindTypeByFamilyName(string familyName, StructuralMaterialType mt, TypesFilter typesFilter) {
            FamilySymbol result = null;

            // the cache is not filled when the empty constructor was used
            if (_familyNameToSymbolDataMap != null) {
                LastSeenTypesFilter = typesFilter;
                TypesFilterInstance filter = TypesFilterInstance.GetTypesFilterInstance(typesFilter, GLOBAL_SETTINGS.DocumentStatic);
                string filterUid = GetFilterUid(filter);

                Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> familyNameToSymbolDataMap = _familyNameToSymbolDataMap;
                if (!string.IsNullOrWhiteSpace(filterUid)) {
                    // The filtered family map is built once per UID and reused, like the
                    // family-and-type map in FindType.
                    if (!_filterUidToFamilyNameToSymbolDataMap.ContainsKey(filterUid)) {
                        Dictionary<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> cache = new();
                        foreach (KeyValuePair<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> item in _familyNameToSymbolDataMap) {
                            Dictionary<string, FamilySymbolAndDimensions> dictData = item.Value
                                .Where(pair => filter.AllowElement(pair.Value.Symbol))
                                .ToDictionary(pair => pair.Key, pair => pair.Value);
                            cache.Add(item.Key, dictData);
                        }
                        _filterUidToFamilyNameToSymbolDataMap.Add(filterUid, cache);
                    }
                    familyNameToSymbolDataMap = _filterUidToFamilyNameToSymbolDataMap[filterUid];
                }

                // Returns null when the material or family is missing from the chosen map.
                if (familyNameToSymbolDataMap.TryGetValue(mt, out Dictionary<string, FamilySymbolAndDimensions> typeMap) && typeMap.TryGetValue(familyName, out FamilySymbolAndDimensions fsd)) {
                    result = fsd.Symbol;
                }
            }

            return result;
        }

        /// <summary>
        /// The result is fetched through CacheManager under the key "AllTypeParameters", with
        /// GetAllTypeParametersInner supplying the list.
        /// </summary>
        public List<Parameter> GetAllTypeParameters() {
            return CacheManager.Get<List<Parameter>>("AllTypeParameters", GetAllTypeParametersInner);
        }
        /// <summary>
        /// Gathers parameters from the symbols in the family-name map, so only the first type of
        /// each family in each material contributes.
        /// </summary>
        private List<Parameter> GetAllTypeParametersInner() {
            // This dictionary is used only as a set of parameter names already taken; its values
            // stay empty.
            Dictionary<string, string> allParameterNames = new();
            List<Parameter> allParameters = new();
            try {
                foreach (KeyValuePair<StructuralMaterialType, Dictionary<string, FamilySymbolAndDimensions>> kvp in _familyNameToSymbolDataMap) {
                    foreach (KeyValuePair<string, FamilySymbolAndDimensions> pair in kvp.Value) {
                        foreach (Parameter p in pair.Value.Symbol.Parameters) {
                            // The first parameter seen for each definition name wins; later ones
                            // with the same name are skipped.
                            if (!allParameterNames.ContainsKey(p.Definition.Name)) {
                                allParameters.Add(p);
                                allParameterNames.Add(p.Definition.Name, "");
                            }
                        }
                    }
                }
            } catch { }
            return allParameters;
        }

        /// <summary>
        /// Gets all cached types for the current structural material; for details the steel types are added.
        /// </summary>
        /// <returns></returns>
        public List<ElementAndKeyValue> GetCurrentToolValidTypes(bool isDetails=false) {
            StructuralMaterialType mat = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            List<ElementAndKeyValue> beamKeyValueAndElements = new();
            // TryGetValue overwrites the new list with null when the material is missing.
            _beamKeyValueAndElementByStrMaterial.TryGetValue(mat, out beamKeyValueAndElements);

            // add steel to hybrid framing if its detail
            if (isDetails && mat != StructuralMaterialType.Steel) {
                mat = StructuralMaterialType.Steel;
                List<ElementAndKeyValue> beamKeyValueAndElements2 = new();
                _beamKeyValueAndElementByStrMaterial.TryGetValue(mat, out beamKeyValueAndElements2);
                if (beamKeyValueAndElements2 != null) {
                    if (beamKeyValueAndElements != null) {
                        // Concat makes a new list only when both parts exist; otherwise the
                        // returned list is the cached instance itself, so changes to it reach the
                        // cache.
                        beamKeyValueAndElements = beamKeyValueAndElements.Concat(beamKeyValueAndElements2).ToList();
                    } else {
                        beamKeyValueAndElements = beamKeyValueAndElements2;
                    }
                }
            }
            return beamKeyValueAndElements;
        }
    }
}
