/*
 * Resolves a saved beam type description against the family symbols of the current document and
 * records the match on it. Lookups try the exact family and type name first, then the family name
 * alone, and FoundInCurrentProject records which case applied.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public static class HipValleyTypeValidation
    {
        /// <summary>
        /// Writes the symbol's UniqueId and the found flag; a null symbol leaves the description
        /// unchanged.
        /// </summary>
        static void SetType(SerializedType commonTypeInfo, FamilySymbol foundFs, bool foundInCurrentProject = true)
        {
            if (foundFs != null)
            {
                commonTypeInfo.TypeUID = foundFs.UniqueId;
                commonTypeInfo.FoundInCurrentProject = foundInCurrentProject;
            }
        }

        /// <summary>
        /// Skips empty lists; a failure inside yields null and is swallowed.
        /// </summary>
        static FamilySymbol FindAndSetTypee(this SerializedType commonTypeInfo, List<FamilySymbol> types)
        {
            FamilySymbol foundFs = null;
            try
            {
                if (types != null && types.Any())
                {
                    foundFs = types.FirstOrDefault(x => x.Family.Name == commonTypeInfo.TypeFamilyName && x.Name == commonTypeInfo.TypeName);
                    SetType(commonTypeInfo, foundFs);
                }
            }
            catch 
            {
            }
            return foundFs;
        }

        /// <summary>
        /// Example: saved family F, type C, against symbols F/A and F/B gives no exact match, so
        /// F/A is taken with FoundInCurrentProject false. With a null or empty list, or no family
        /// match, null is returned and the description is left as it was; exceptions are swallowed.
        /// </summary>
        public static FamilySymbol FindAndSetType(this SerializedType commonTypeInfo, List<FamilySymbol> types)
        {
            FamilySymbol foundFs = null;
            try
            {
                if (types != null)
                {
                    foundFs = commonTypeInfo.FindAndSetTypee(types);
                    if(foundFs == null)
                    {
                        foundFs = types.FirstOrDefault(x => x.Family.Name == commonTypeInfo.TypeFamilyName);
                        SetType(commonTypeInfo, foundFs, false);
                    }
                }
            }
            catch 
            {
            }
            return foundFs;
        }
    }
}
