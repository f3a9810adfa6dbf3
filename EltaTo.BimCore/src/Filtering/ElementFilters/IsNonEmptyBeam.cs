using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Common.Filtering.Interfaces;

namespace EltaTo.BimCore.Filtering.ElementFilters
{
    /// <summary>
    /// An element belongs when it is a structural framing instance of the material, placed on a
    /// location line of some length.
    /// </summary>
    public class IsNonEmptyBeam : IFilter<Element>
    {
        private readonly StructuralMaterialType _material;

        public IsNonEmptyBeam(StructuralMaterialType material)
        {
            _material = material;
        }

        public bool Belongs(Element element)
        {
            return element is FamilyInstance beam
                && beam.Category?.Id.Value == (long)BuiltInCategory.OST_StructuralFraming
                && beam.StructuralMaterialType == _material
                && beam.Location is LocationCurve location
                && location.Curve != null
                && location.Curve.Length > 1e-9;
        }
    }
}
