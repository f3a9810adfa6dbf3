/*
 * Fills RuleParameterExtended choices for framing setup from a per-document scan of beam family
 * types, and holds the lazily measured FamilySymbolAndDimensions. The init methods fetch a shared
 * MaterialClassAndTypesCahce from CacheManager and ask it for the line-based or the detail
 * BeamTypesCahce. The reset variant removes that cache entry first, so the next scan re-reads the
 * document. The FillBeamTypes methods pass their arguments straight to the matching BeamTypesCahce
 * methods. FillMaterialClass turns the material classes found into selectable key/value pairs and
 * picks a default value.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util {
    using EltaTo.CommonControls.Filtering.Implementations.Persistance;
    using static EltaTo.Revit.FramingExtensions4D.Classes.Cache.GlobalCache;
    using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
    using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using System;
    using System.Collections.Generic;
    using Wpf;
    using DefaultConfig;
    using FramingExtensions4D.Forms.RP;
    using System.Linq;
    using ElementExtentions.StorageClasses;
    using ElementUtils;
    using EltaTo.Utilities;

    public static class DefaultSettingsUtilities {

        /// <summary>
        /// The factory builds an empty MaterialClassAndTypesCahce; the document scan happens inside
        /// GetMaterialClassTypes, which keeps its lists for later calls.
        /// </summary>
        public static BeamTypesCahce InitMaterialClassTypes(
            Document doc,
            bool onlyLineBased = true
        ) {

            MaterialClassAndTypesCahce materialClassAndTypesCahce = CacheManager.Get<MaterialClassAndTypesCahce>(() => {
                return new MaterialClassAndTypesCahce();
            });

            return materialClassAndTypesCahce.GetMaterialClassTypes(doc, onlyLineBased);
        }

        public static BeamTypesCahce ResetThenInitMaterialClassTypes(
            Document doc,
            bool onlyLineBased = true
        ) {
            // Dropping the cached entry is what forces the next InitMaterialClassTypes to rebuild
            // both type lists from the given document.
            CacheManager.Remove<MaterialClassAndTypesCahce>();

            return InitMaterialClassTypes(doc, onlyLineBased);
        }

        public static void FillBeamTypes(
            Document doc,
            TypesFilter typesFilter,
            BeamTypesCahce materialClassTypes,
            StructuralMaterialType materialClass,
            RuleParameterExtended ruleDefaultBeamType,
            List<string> familyNameFilter,
            ConfigurationType ct,
            bool useTypeFilterStrict = false,
            bool brace = false,
            bool allowMetalAndWoodPlusFilter = false
        ) {
            // Arguments are passed on unchanged, with ct moved ahead of ruleDefaultBeamType to
            // match the callee's parameter order.
            materialClassTypes.FillBeamTypes(
                materialClass,
                typesFilter,
                ct,
                ruleDefaultBeamType,
                familyNameFilter,
                useTypeFilterStrict,
                brace,
                allowMetalAndWoodPlusFilter
            );

        }

        public static void FillBeamTypesWithFamilySymbols(
           Document doc,
           TypesFilter typesFilter,
           BeamTypesCahce materialClassTypes,
           StructuralMaterialType materialClass,
           RuleParameterExtended ruleDefaultBeamType,
           List<string> familyNameFilter,
           ConfigurationType ct,
           bool useTypeFilterStrict = false,
           bool brace = false,
           bool allowMetalAndWoodPlusFilter = false
        ) {
            // Same forwarding as FillBeamTypes, but into the FamilySymbol-based fill.
            materialClassTypes.FillBeamTypesWithFamilySymbols(
                materialClass,
                typesFilter,
                ct,
                ruleDefaultBeamType,
                familyNameFilter,
                useTypeFilterStrict,
                brace,
                allowMetalAndWoodPlusFilter
            );

        }


        public static void FillMaterialClass(
         RuleParameterExtended ruleMaterial,
         BeamTypesCahce materialClassTypes,
           StructuralMaterialType materialClass
     ) {
            try {
                foreach (StructuralMaterialType item in materialClassTypes.TypeUniqueIdToSymbolDataMapp.Keys) {
                    // Undefined is never offered. Steel is dropped when GLOBAL_STATE reports the
                    // wood tool.
                    if (item != StructuralMaterialType.Undefined && (!GLOBAL_STATE.IsWoodTool() || item != StructuralMaterialType.Steel)) {
                        // The enum member name serves as both the key and the displayed value.
                        string typeName = System.Enum.GetName(typeof(StructuralMaterialType), item);

                        ruleMaterial.AddKeyValue(typeName, typeName);
                    }
                }

                // Set defualt materialClass
                if (ruleMaterial.KeyValues != null) {
                    // Keeps the requested class when it is among the keys; otherwise it falls back
                    // to the first key. For example, with keys {Wood, Steel, Undefined} in the
                    // wood tool, only "Wood" is added, so a requested Steel ends up as "Wood".
                    if (ruleMaterial.KeyValues.Any(x => x.Key == materialClass.ToString())) {
                        ruleMaterial.ValueString = materialClass.ToString();

                    } else {
                        // An empty KeyValues makes First() throw, and the surrounding catch then
                        // leaves ValueString unchanged.
                        ruleMaterial.ValueString = ruleMaterial.KeyValues.First().Key;
                    }
                }


            } catch {

            }

        }
    }
    /// <summary>
    /// Wraps a FamilySymbol and reads its B, H and Tf dimensions and the unit specs of B and H only
    /// on first access, caching each result.
    /// </summary>
    public class FamilySymbolAndDimensions {
        public FamilySymbol Symbol { get; private set; }

        /// <summary>
        /// NaN means "not read yet". If BeamUtils returns NaN, the value is read again on every
        /// access. Assigning NaN through the setter forces a fresh read.
        /// </summary>
        private double _b = Double.NaN;
        public double B {
            get {
                if (DoubleUtilities.IsNaN(_b)) {
                    _b = BeamUtils.GetB(Symbol);
                }

                return _b;
            }
            set => _b = value;
        }

        private double _h = Double.NaN;
        public double H {
            get {
                if (DoubleUtilities.IsNaN(_h)) {
                    _h = BeamUtils.GetH(Symbol);
                }

                return _h;
            }
            set => _h = value;
        }

        private double _tf = Double.NaN;
        public double Tf {
            get {
                if (DoubleUtilities.IsNaN(_tf)) {
                    _tf = BeamUtils.GetTF(Symbol);
                }

                return _tf;
            }
            set => _tf = value;
        }

        /// <summary>
        /// SpecTypeId.Custom is the "not read yet" marker. While the field holds it, each access
        /// queries the symbol again.
        /// </summary>
        ForgeTypeId _bParameterUnitType = SpecTypeId.Custom;
        public ForgeTypeId BParameterUnitType {
            get {
                if (_bParameterUnitType == SpecTypeId.Custom) {
                    _bParameterUnitType = FramingBeamUtils.GetBParameterUnitTypeNonCached(Symbol);
                }

                return _bParameterUnitType;
            }
            set => _bParameterUnitType = value;
        }

        ForgeTypeId _hParameterUnitType = SpecTypeId.Custom;
        public ForgeTypeId HParameterUnitType {
            get {
                if (_hParameterUnitType == SpecTypeId.Custom) {
                    _hParameterUnitType = FramingBeamUtils.GetHParameterUnitTypeNonCached(Symbol);
                }

                return _hParameterUnitType;
            }
            set => _hParameterUnitType = value;
        }
        public FamilySymbolAndDimensions(FamilySymbol symbol) {
            this.Symbol = symbol;
        }
    }

}
