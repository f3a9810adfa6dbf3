using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// The kinds of placement by which the rules group elements that no rule of their own category
    /// covers: drawn along a curve, standing on a point, hosted, placed on a face, columns.
    /// </summary>
    public static class ElementGroupingByMeasureConfig
    {
        /// <summary>
        /// A wall, or an instance of a family drawn along a curve (beams and braces among them).
        /// </summary>
        public static bool IsFamilyCurveBased(Element element)
        {
            var placement = (element as FamilyInstance)?.Symbol?.Family?.FamilyPlacementType;
            return element is Wall || placement == FamilyPlacementType.CurveBased || placement == FamilyPlacementType.CurveDrivenStructural;
        }

        /// <summary>
        /// Placed by a curve.
        /// </summary>
        public static bool IsLineBasedElement(Element element)
        {
            return element?.Location is LocationCurve;
        }

        /// <summary>
        /// Placed by a point.
        /// </summary>
        public static bool IsPointBasedElement(Element element)
        {
            return element?.Location is LocationPoint;
        }

        /// <summary>
        /// An instance placed in or on another element.
        /// </summary>
        public static bool IsHosted(Element element)
        {
            return (element as FamilyInstance)?.Host != null;
        }

        /// <summary>
        /// An instance placed by a point on a face of another element.
        /// </summary>
        public static bool IsPointFaceBasedDetail(Element element)
        {
            return element is FamilyInstance instance && instance.Location is LocationPoint && instance.HostFace != null;
        }

        /// <summary>
        /// An architectural or structural column.
        /// </summary>
        public static bool IsColumn(Element element)
        {
            long category = element?.Category?.Id.Value ?? 0;
            return category == (long)BuiltInCategory.OST_Columns || category == (long)BuiltInCategory.OST_StructuralColumns;
        }

        /// <summary>
        /// The group of the rules that cover an element no rule of its own category covers, tried
        /// in this order: 6 drawn along a curve (not a point or face based detail, not a hosted
        /// point based instance), 4 a column, 1 a point or face based detail or a hosted point
        /// based instance, 2 any other instance placed by a point; 0 for none of these.
        /// </summary>
        public static int GetGroupId(Element element)
        {
            bool isPointFaceBasedDetail = IsPointFaceBasedDetail(element);
            bool isHostedPointBased = IsHosted(element) && IsPointBasedElement(element);
            if (IsFamilyCurveBased(element) && IsLineBasedElement(element) && !isPointFaceBasedDetail && !isHostedPointBased)
                return 6;
            if (IsColumn(element))
                return 4;
            if (isPointFaceBasedDetail || isHostedPointBased)
                return 1;
            if (IsPointBasedElement(element))
                return 2;
            return 0;
        }
    }
}
