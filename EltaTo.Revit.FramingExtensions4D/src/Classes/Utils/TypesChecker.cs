/*
 * Resolves the Revit family types named in saved framing configurations against a BeamTypesCahce,
 * using the TypesFilter given at construction. A lookup first tries the exact type for the
 * requested material. For type-info objects it then tries each material key in the cache, and
 * finally a type with the same family name. CheckTypeUtils.SetType records the result, with true
 * for an exact lookup and false for the family-name fallback. The IsAllLayeredTypesValid overloads
 * run FindAndUpdateType over collections of layered items and report false if any item needed the
 * fallback or could not be checked. Exceptions are swallowed throughout, so callers see a null
 * type or false instead.
 */
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    public class TypesChecker
    {
        /// <summary>
        /// Applied to every cache lookup except when FindAndSetType is called with useFilter false.
        /// </summary>
        private readonly TypesFilter _typesFilter;

        public TypesChecker(TypesFilter typesFilter)
        {
            _typesFilter = typesFilter;
        }

        #region Find Type 

        /// <summary>
        /// Find the Type for the given commonTypeInfo object
        /// If the Type is not found try the other material types in the cache
        /// if not take a Type found by the family name
        /// </summary>
        public FamilySymbol FindAndSetType(BeamTypesCahce beamCache, StructuralMaterialType materialType,
            CommonTypeInfoBase commonTypeInfo, bool useFilter = true)
        {
            FamilySymbol type = null;
            try
            {
                if (beamCache != null)
                {
                    // The private overload calls SetType with true after every attempt, whether or
                    // not it found a type. On a full miss, SetType therefore runs once for the
                    // requested material and once per cache key tried, then once more with the
                    // family-name result and false.
                    type = FindAndSetType(commonTypeInfo, beamCache, materialType, useFilter);
                    if (type == null && beamCache.TypeUniqueIdToSymbolDataMapp != null)
                    {
                        //Find type by any material type if custom material is not found.
                        foreach (var materialTypeKey in beamCache.TypeUniqueIdToSymbolDataMapp.Keys)
                        {
                            // Keys are tried in dictionary order, which can include the material
                            // already tried; the first match ends the loop.
                            type = FindAndSetType(commonTypeInfo, beamCache, materialTypeKey, useFilter);
                            if (type != null) break;
                        }
                    }
                    //Find form any source
                    if (type == null)
                    {
                        // The family-name search uses the originally requested material, not the
                        // last key tried.
                        type = beamCache.FindTypeByFamilyName(commonTypeInfo, materialType, _typesFilter);
                        CheckTypeUtils.SetType(commonTypeInfo, type, false);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return type;
        }

        /// <summary>
        /// Checks and updates the items of the connection's custom definition and discards the
        /// validity result; a null anywhere along CustomConnection.Definition is swallowed.
        /// </summary>
        public void FindAndSetType(
            FrameConfigurationInfo configuration,
            RotatableConnectionBase commonTypeInfo, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            try
            {
                IsAllLayeredTypesValid(commonTypeInfo.CustomConnection.Definition.Items, beamCache, materialType);
            }
            catch
            {
                // ignored
            }
        }
        #endregion 

        /// <summary>
        /// Find the Type for the given commonTypeInfo object and material type
        /// </summary>
        private FamilySymbol FindAndSetType(CommonTypeInfoBase commonTypeInfo,
            BeamTypesCahce beamCache, StructuralMaterialType materialType, bool useFilter = true)
        {
            FamilySymbol type = null;
            try
            {
                if (beamCache != null)
                {
                    // With useFilter false the cache is searched without a filter, so types the
                    // filter would exclude can still match.
                    if (useFilter)
                    {
                        type = beamCache.FindType(commonTypeInfo, materialType, _typesFilter);
                    }
                    else
                    {
                        type = beamCache.FindType(commonTypeInfo, materialType,null);
                    }
                    CheckTypeUtils.SetType(commonTypeInfo, type, true);
                }
            }
            catch
            {
                // ignored
            }

            return type;
        }





        /// <summary>
        /// A side without a definition counts as valid, so a trimmer with neither side returns
        /// true. Example: a valid left side and a right side that needs a fallback give false. With
        /// checkRight false, the right side is neither checked nor updated.
        /// </summary>
        public bool IsAllLayeredTypesValid(CustomTrimmerType customTrimmerType, BeamTypesCahce beamCache, StructuralMaterialType materialType, bool checkRight = true)
        {
            bool valid = true;
            try
            {
                if (customTrimmerType?.CustomTypeLeft?.Definition?.Items != null)
                    valid = IsAllLayeredTypesValid(customTrimmerType.CustomTypeLeft.Definition.Items, beamCache,
                        materialType);
                if (customTrimmerType?.CustomTypeRight?.Definition?.Items != null&& checkRight)
                {
                    var validRight = IsAllLayeredTypesValid(customTrimmerType.CustomTypeRight.Definition.Items, beamCache,
                        materialType);
                    valid &= validRight;

                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }
        public bool IsAllLayeredTypesValid(ICollection<CustomJoinItemWithType> layeredTypes, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            bool valid = true;
            try
            {
                // A null collection throws here and makes the result false.
                foreach (CustomJoinItemWithType layeredType in layeredTypes)
                {
                    // Every item is looked up and updated, even after an earlier item has failed.
                    valid = FindAndUpdateType(layeredType?.TypeDefinition, beamCache, materialType) && valid;
                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }



        public bool IsAllLayeredTypesValid(ICollection<ItemInJoinVm> layeredTypes, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            bool valid = true;
            try
            {
                foreach (ItemInJoinVm layeredType in layeredTypes)
                {
                    // An exception from one item is swallowed so the remaining items are still
                    // checked; it leaves valid as it was.
                    try
                    {
                        // A null item or a missing type definition marks the set invalid but does
                        // not stop the remaining items.
                        if (layeredType == null || layeredType.TypeDefinition == null)
                        {
                            valid = false;
                            continue;
                        }
                        valid = FindAndUpdateType(layeredType.TypeDefinition, beamCache, materialType) && valid;
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }


        /// <summary>
        /// Returns true only when FindType finds the serialized type for this material under the
        /// filter, and in that case nothing is written back. Otherwise the family-name match,
        /// possibly null, is stored with SetType's false flag and the result is false. The result
        /// is also false for a null type or any exception, such as one from a null cache.
        /// </summary>
        public bool FindAndUpdateType<T>(T type, BeamTypesCahce beamCache, StructuralMaterialType materialType) where T : SerializedType
        {
            try
            {
                if (type is null) return false;

                var foundType = beamCache.FindType(type, materialType,_typesFilter);
                if (foundType == null)
                {
                    foundType = beamCache.FindTypeByFamilyName(type, materialType, _typesFilter);
                    CheckTypeUtils.SetType(type, foundType, false);
                    return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// Accumulates results the same way as the other overloads, for plain serialized types; a
        /// null list yields false.
        /// </summary>
        public bool IsAllLayeredTypesValid<T>(List<T> layeredTypes, BeamTypesCahce beamCache, StructuralMaterialType materialType) where T : SerializedType
        {
            bool valid = true;
            try
            {
                foreach (T layeredType in layeredTypes)
                {
                    valid = FindAndUpdateType(layeredType, beamCache, materialType) && valid;
                }
            }
            catch
            {
                valid = false;
            }

            return valid;
        }
        /// <summary>
        /// isAllTypesValid is only ever set to false, so a caller can start it at true and pass it
        /// through several checks to learn whether any failed.
        /// </summary>
        public void CheckType(
           BeamTypesCahce materialTypes,
           StructuralMaterialType mt,
           ref string TypeUID,
           ref string TypeFamilyName,
           ref string TypeName,
           ref bool isAllTypesValid)
        {
            try
            {
                // In this mode a match only refreshes the family and type names from the found
                // symbol; a miss changes nothing, including isAllTypesValid.
                if (GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID)
                {
                    FamilySymbol foundType = materialTypes.FindType(TypeUID, TypeFamilyName, TypeName, mt, _typesFilter);
                    if (foundType != null)
                    {
                        TypeFamilyName = foundType.Family.Name;
                        TypeName = foundType.Name;
                    }
                }
                else
                {
                    FamilySymbol foundType = materialTypes.FindType(TypeUID, TypeFamilyName, TypeName, mt, _typesFilter);
                    if (foundType != null)
                    {
                        TypeUID = foundType.UniqueId;
                    }
                    else
                    {
                        // Example: an unknown UID whose family still exists takes the UID of a
                        // type from that family, yet the check still counts as invalid.
                        foundType = materialTypes.FindTypeByFamilyName(TypeFamilyName, mt, _typesFilter);
                        if (foundType != null)
                        {
                            TypeUID = foundType.UniqueId;
                        }
                        isAllTypesValid = false;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }



        /// <summary>
        /// Resolves the main holes configuration, then each additional tab. The catch sits outside
        /// the loop, so an exception in one tab skips all the tabs after it.
        /// </summary>
        public void FindAndSetType(VerticalHolesInfo detailsConfiguration, BeamTypesCahce beamCacheFaceBased, StructuralMaterialType materialType)
        {
            try
            {
                if (detailsConfiguration != null)
                {
                    FindAndSetType(beamCacheFaceBased, materialType, detailsConfiguration);
                    if (detailsConfiguration.AdditionalTabs != null)
                    {
                        foreach (VerticalHolesInfo additionalTab in detailsConfiguration.AdditionalTabs)
                        {
                            FindAndSetType(beamCacheFaceBased, materialType, additionalTab);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }
        public void FindAndSetType(AdditionalDetails additionalDetails, BeamTypesCahce beamCacheFaceBased, StructuralMaterialType materialType)
        {
            try
            {
                if (additionalDetails?.AdditionalTabs != null)
                {
                    // A null tab throws here and skips the tabs after it.
                    foreach (DetailOnVerticalConfig additionalTab in additionalDetails.AdditionalTabs)
                    {
                        FindAndSetType(beamCacheFaceBased, materialType, additionalTab.TypeInfo);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        public void FindAndSetType(FrameRidgeSettings ridgeSettings, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            try
            {
                if (ridgeSettings != null)
                {
                    // Each ridge block returned by the settings goes through the FindAndSetType
                    // overload that matches its type.
                    ridgeSettings.GetAllRidgeBlocks().ForEachExt(block =>
                   {
                       this.FindAndSetType(block, beamCache, materialType);
                   });
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Checks and updates the connection's definition items as the overloads above do and
        /// discards the result; a null connection or definition is swallowed.
        /// </summary>
        public void FindAndSetType(CustomConnectionBase customConnection, BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            try
            {
                try
                {
                    IsAllLayeredTypesValid(customConnection.Definition.Items, beamCache, materialType);
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }
        }









        /// <summary>
        /// Find the Type for the given commonTypeInfo object
        /// If the Type is not found try the other material types in the cache
        /// if not take a Type found by the family name
        /// </summary>
        private FamilySymbol FindAndSetType(BeamTypesCahce beamCache, StructuralMaterialType materialType, CommonTypeInfoBase commonTypeInfo)
        {
            FamilySymbol type = null;
            try
            {
                if (beamCache != null)
                {
                    // Uses the same search order as the public overload but always with the
                    // filter; the detail overloads above call this one.
                    type = FindAndSetType(commonTypeInfo, beamCache, materialType, true);
                    if (type == null && beamCache.TypeUniqueIdToSymbolDataMapp != null)
                    {
                        //Find type by any material type if custom material is not found.
                        foreach (var materialTypeKey in beamCache.TypeUniqueIdToSymbolDataMapp.Keys)
                        {
                            type = FindAndSetType(commonTypeInfo, beamCache, materialTypeKey, true);
                            if (type != null) break;
                        }
                    }
                    //Find form any source
                    if (type == null)
                    {
                        type = beamCache.FindTypeByFamilyName(commonTypeInfo, materialType, _typesFilter);
                        CheckTypeUtils.SetType(commonTypeInfo, type, false);
                    }
                }
            }
            catch
            {
                // ignored
            }

            return type;
        }
    }
}
