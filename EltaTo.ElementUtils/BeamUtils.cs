using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Beam members: their section sizes (the "b" width, "h" height and "tf" flange thickness
    /// parameters, read on the member and else on its type), the beam types a document offers,
    /// inserting a beam along a line, its facing and its end joins.
    /// </summary>
    public static class BeamUtils
    {
        private const double Tolerance = 1e-9;

        public static double GetB(Element element) => GetSize(element, "b");

        public static double GetH(Element element) => GetSize(element, "h");

        public static double GetBeamH(this Element element) => GetH(element);

        public static double GetTF(Element element) => GetSize(element, "tf");

        private static double GetSize(Element element, string name)
        {
            if (element == null)
            {
                return 0;
            }

            var parameter = element.LookupParameter(name);
            if (parameter == null && !(element is ElementType))
            {
                parameter = element.Document?.GetElement(element.GetTypeId())?.LookupParameter(name);
            }

            return parameter != null && parameter.StorageType == StorageType.Double ? parameter.AsDouble() : 0;
        }

        /// <summary>
        /// The structural framing types of the document (with allowGenericModel, generic model
        /// types too); with onlyLineBased only those of families placed along a curve; with
        /// orderByName ordered by family and type name.
        /// </summary>
        public static List<FamilySymbol> GetValidBeamTypes(Document doc, bool allowGenericModel, bool onlyLineBased = true, bool orderByName = false)
        {
            var types = new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(x => IsCategory(x.Category, BuiltInCategory.OST_StructuralFraming) ||
                            (allowGenericModel && IsCategory(x.Category, BuiltInCategory.OST_GenericModel)))
                .Where(x => !onlyLineBased || IsLineBased(x.Family));
            if (orderByName)
            {
                types = types.OrderBy(x => x.FamilyName).ThenBy(x => x.Name);
            }

            return types.ToList();
        }

        private static bool IsLineBased(Family family) =>
            family != null && (family.FamilyPlacementType == FamilyPlacementType.CurveDrivenStructural ||
                               family.FamilyPlacementType == FamilyPlacementType.CurveBased);

        private static bool IsCategory(Category category, BuiltInCategory builtInCategory) =>
            category != null && category.Id.IntegerValue == (int) builtInCategory;

        /// <summary>
        /// A beam of the type along the curve, on the level nearest under the curve's lower end;
        /// the type is activated first. With allowJoins false both ends are kept from joining.
        /// </summary>
        public static FamilyInstance Insert(Document doc, Curve curve, FamilySymbol symbol, bool allowJoins = true)
        {
            if (doc == null || curve == null || symbol == null)
            {
                return null;
            }

            if (!symbol.IsActive)
            {
                symbol.Activate();
            }

            double z = Math.Min(curve.GetEndPoint(0).Z, curve.GetEndPoint(1).Z);
            var level = LevelUtils.GetLevelByElevation(z, false, doc, true);
            var beam = doc.Create.NewFamilyInstance(curve, symbol, level, StructuralType.Beam);
            if (beam != null && !allowJoins)
            {
                DisallowJoins(beam);
            }

            return beam;
        }

        public static void DisallowJoins(FamilyInstance beam)
        {
            StructuralFramingUtils.DisallowJoinAtEnd(beam, 0);
            StructuralFramingUtils.DisallowJoinAtEnd(beam, 1);
        }

        /// <summary>
        /// Flips the beam's facing when it points away from the direction; true when it was flipped.
        /// </summary>
        public static bool FlipFacingIfNeeded(FamilyInstance beam, XYZ direction)
        {
            if (beam == null || direction == null || !beam.CanFlipFacing || beam.FacingOrientation.DotProduct(direction) >= -Tolerance)
            {
                return false;
            }

            return beam.flipFacing();
        }

        /// <summary>
        /// A structural framing member whose location line rises along its length; with
        /// excludeVertical a vertical member does not count as sloped.
        /// </summary>
        public static bool IsStructuralFramingAndSloped(Element element, bool excludeVertical)
        {
            if (!(element is FamilyInstance) || !IsCategory(element.Category, BuiltInCategory.OST_StructuralFraming) ||
                !(element.Location is LocationCurve locationCurve))
            {
                return false;
            }

            var start = locationCurve.Curve.GetEndPoint(0);
            var end = locationCurve.Curve.GetEndPoint(1);
            double rise = Math.Abs(end.Z - start.Z);
            double run = Math.Sqrt((end.X - start.X) * (end.X - start.X) + (end.Y - start.Y) * (end.Y - start.Y));
            if (rise < Tolerance)
            {
                return false;
            }

            return !excludeVertical || run > Tolerance;
        }
    }
}
