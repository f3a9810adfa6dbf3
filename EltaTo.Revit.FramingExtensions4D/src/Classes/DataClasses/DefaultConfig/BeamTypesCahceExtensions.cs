using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public static class BeamTypesCahceExtensions
    {
        /// <summary>
        /// The beam types of the material for the kind of configuration, no types filter applied.
        /// </summary>
        public static List<FamilySymbol> GetBeamTypes(this BeamTypesCahce cache, StructuralMaterialType materialClass,
            ConfigurationType ct, string filterUid)
        {
            return cache.GetBeamTypes(materialClass, ct, filterUid, null);
        }

        /// <summary>
        /// The beam types of the material, no types filter applied.
        /// </summary>
        public static List<FamilySymbol> GetBeamTypes(this BeamTypesCahce cache, StructuralMaterialType materialClass)
        {
            return cache.GetBeamTypes(materialClass, ConfigurationType.NONE, string.Empty, null);
        }
    }
}
