/*
 * Scans a Revit document for valid beam family types and groups them by their family's structural
 * material. From these groups it builds two BeamTypesCahce instances, one from the line-based scan
 * and one from the scan without that restriction. Both lists are built on the first
 * GetMaterialClassTypes call and reused afterwards. The TryGet methods look up a type's
 * FamilySymbolAndDimensions by unique id, first in the line-based cache and then in the other, and
 * return its lazily read dimensions or unit types.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util {
    using ElementUtils;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using System.Collections.Generic;

    public class MaterialClassAndTypesCahce {
        /// <summary>
        /// Both lists stay null until the first GetMaterialClassTypes call fills them along with
        /// the two public caches.
        /// </summary>
        List<MaterialClassAndTypes> _allTypesOfDetails = null;
        public BeamTypesCahce BeamTypeCache;
        public BeamTypesCahce DetailTypeCache;
        List<MaterialClassAndTypes> _allTypesOfBeams = null;
        public BeamTypesCahce GetMaterialClassTypes(
            Document doc,
            bool onlyLineBased = true
        ) {

            // Both scans run on the first call whatever onlyLineBased is, and later calls ignore
            // doc. A new document needs the cache reset done by
            // DefaultSettingsUtilities.ResetThenInitMaterialClassTypes.
            if (_allTypesOfBeams == null) {
                _allTypesOfBeams = InitMaterialClassTypes(doc);
                this.BeamTypeCache = new BeamTypesCahce(_allTypesOfBeams);
            }


            if (_allTypesOfDetails == null) {
                _allTypesOfDetails = InitMaterialClassTypes(doc, false);

                this.DetailTypeCache = new BeamTypesCahce(_allTypesOfDetails);
            }

            return onlyLineBased ? BeamTypeCache : DetailTypeCache;
        }

        private List<MaterialClassAndTypes> InitMaterialClassTypes(Document doc, bool onlyLineBased = true) {
            // The global generic-model setting decides whether generic model families count as
            // valid beam types.
            var symbols = BeamUtils.GetValidBeamTypes(doc, GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL, onlyLineBased);

            var symbolsGroupedByCategory = new List<FamilySymbol>();
            var symbolsGroupedBySeries = new List<FamilySymbol>();
            var symbolsGroupedByCustom = new List<FamilySymbol>();
            var symbolsRemained = new List<FamilySymbol>();

            for (int i = 0; i < symbols.Count; i++) {
                // A symbol whose family or material cannot be read is skipped, and the scan goes
                // on.
                try {
                    var symbol = symbols[i];
                    var fm = symbol.Family;

                    var materialClass = fm.StructuralMaterialType;



                    // Each symbol lands in exactly one bucket: Wood, Steel, PrecastConcrete, or
                    // everything else, which is later tagged Undefined.
                    if (materialClass == StructuralMaterialType.Wood) {
                        symbolsGroupedByCategory.Add(symbol);
                    } else if (materialClass == StructuralMaterialType.Steel) {
                        symbolsGroupedBySeries.Add(symbol);

                    } else if (materialClass == StructuralMaterialType.PrecastConcrete) {
                        symbolsGroupedByCustom.Add(symbol);
                    } else {
                        symbolsRemained.Add(symbol);
                    }

                } catch {
                }

            }
            // Groups are added in the order Wood, Steel, PrecastConcrete, Undefined, and empty
            // groups are omitted. For example, 3 wood, 0 steel and 2 concrete symbols give
            // [Wood(3), Undefined(2)].
            List<MaterialClassAndTypes> materialClassAndTypes = new List<MaterialClassAndTypes>();

            if (symbolsGroupedByCategory.Count > 0) {
                materialClassAndTypes.Add(new MaterialClassAndTypes(StructuralMaterialType.Wood, symbolsGroupedByCategory));

            }

            if (symbolsGroupedBySeries.Count > 0) {
                materialClassAndTypes.Add(new MaterialClassAndTypes(StructuralMaterialType.Steel, symbolsGroupedBySeries));
            }

            if (symbolsGroupedByCustom.Count > 0) {
                materialClassAndTypes.Add(new MaterialClassAndTypes(StructuralMaterialType.PrecastConcrete, symbolsGroupedByCustom));
            }

            if (symbolsRemained.Count > 0) {
                materialClassAndTypes.Add(new MaterialClassAndTypes(StructuralMaterialType.Undefined, symbolsRemained));
            }
            return materialClassAndTypes;
        }

        /// <summary>
        /// On a miss it returns false with b = 0. On a hit it returns true and the width, read from
        /// the symbol on first use.
        /// </summary>
        internal bool TryGetB(string typeUniqueId, out double b) {
            b = 0;



            FamilySymbolAndDimensions symbol = this.TryGetSymbolData(typeUniqueId);

            if (symbol != null) {
                b = symbol.B;

                return true;
            }
            return false;

        }

        internal bool TryGetH(string typeUniqueId, out double h) {
            h = 0;

            FamilySymbolAndDimensions symbol = this.TryGetSymbolData(typeUniqueId);

            if (symbol != null) {
                h = symbol.H;

                return true;
            }
            return false;
        }

        internal bool TryGetTf(string typeUniqueId, out double tf) {
            tf = 0;


            FamilySymbolAndDimensions symbol = this.TryGetSymbolData(typeUniqueId);

            if (symbol != null) {
                tf = symbol.Tf;

                return true;
            }
            return false;
        }

        /// <summary>
        /// On a miss the out value is SpecTypeId.Custom, the same marker FamilySymbolAndDimensions
        /// uses for a unit type not yet read.
        /// </summary>
        internal bool TryGetBUnitType(string typeUniqueId, out ForgeTypeId b) {
            b = SpecTypeId.Custom;



            FamilySymbolAndDimensions symbol = this.TryGetSymbolData(typeUniqueId);

            if (symbol != null) {
                b = symbol.BParameterUnitType;

                return true;
            }
            return false;

        }

        internal bool TryGetHUnitType(string typeUniqueId, out ForgeTypeId h) {
            h = SpecTypeId.Custom;

            FamilySymbolAndDimensions symbol = this.TryGetSymbolData(typeUniqueId);
            if (symbol != null) {
                h = symbol.HParameterUnitType;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Before GetMaterialClassTypes has run, both caches are null and every lookup returns
        /// null. An id found in both caches resolves to the line-based entry.
        /// </summary>
        internal FamilySymbolAndDimensions TryGetSymbolData(string typeUniqueId) {
            FamilySymbolAndDimensions symbol;

            if (BeamTypeCache != null && BeamTypeCache.TypeUniqueIdToSymbolDataMap.TryGetValue(typeUniqueId, out symbol)) {


                return symbol;
            }

            if (DetailTypeCache != null && DetailTypeCache.TypeUniqueIdToSymbolDataMap.TryGetValue(typeUniqueId, out symbol)) {


                return symbol;
            }

            return null;
        }
    }
}
