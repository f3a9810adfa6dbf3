namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    using System.Collections.Generic;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;

    /// <summary>
    /// The framing types of the project whose family is of one structural material.
    /// </summary>
    public class MaterialClassAndTypes {
        public MaterialClassAndTypes(StructuralMaterialType materialClass, List<FamilySymbol> materialTypes) {
            MaterialClass = materialClass;
            MaterialTypes = materialTypes;
        }

        public StructuralMaterialType MaterialClass { get; }

        public List<FamilySymbol> MaterialTypes { get; }
    }
}
