/*
 * Groups ConnectionType values into overlapping families through predicates that only compare enum
 * values and hold no state. Several predicates build on others: IsHorizontal joins IsLeftRigt,
 * FloorPerimeter and IsLtJoins; IsConnectedByIntersectionPointBased joins the own-nested and plain
 * connection types; IsTopBottom just returns IsVertical. Callers such as ConnectionEnumUtils test
 * membership through these methods instead of listing members. GetLtJoinFromCategory maps a host
 * category back to its join type through that class's join table, so the two must be kept in step.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Predicates that group ConnectionType values into families.
    /// </summary>
    public static class ConnectionTypeExtensions
    {
        /// <summary>
        /// Only the two plain virtual intersection types match here. StartEndVirtualIntersection is
        /// left out here but is counted by IsVirtualIntersectionType below.
        /// </summary>
        public static bool IsHorizontalOrVerticalIntersectionVirtualConnectionType(this ConnectionType enu)
        {
            return enu == ConnectionType.Horizontal || enu == ConnectionType.Vertical;
        }

        public static bool IsVirtualIntersectionType(this ConnectionType enu)
        {
            return enu == ConnectionType.Horizontal || enu == ConnectionType.Vertical ||
                   enu == ConnectionType.StartEndVirtualIntersection;
        }

        public static bool IsNonIntersectionConnectionType(this ConnectionType enu)
        {
            return enu == ConnectionType.HorizontalNoIntersection || enu == ConnectionType.VerticalNoIntersection;
        }

        /// <summary>
        /// Four values count as vertical, and IsTopBottom returns this result, so any change here
        /// changes both.
        /// </summary>
        public static bool IsVertical(this ConnectionType enu)
        {
            return enu == ConnectionType.Vertical || enu == ConnectionType.VerticalNoIntersection ||
                   enu == ConnectionType.VerticalOwnNestedConnections || enu == ConnectionType.VerticalConnections;
        }

        /// <summary>
        /// Horizontal includes floor perimeter and all L/T join types as well as the left/right
        /// types.
        /// </summary>
        public static bool IsHorizontal(this ConnectionType enu)
        {
            return enu.IsLeftRigt() || enu == ConnectionType.FloorPerimeter || enu.IsLtJoins();
        }

        /// <summary>
        /// This is the same set as IsHorizontal without the left/right types, so every
        /// single-category join type is also horizontal.
        /// </summary>
        public static bool IsSingleCategoryJoins(this ConnectionType enu)
        {
            return enu == ConnectionType.FloorPerimeter || enu.IsLtJoins();
        }

        /// <summary>
        /// Only StartEndConnections matches. Callers that also accept StartEndVirtualIntersection
        /// have to test for it separately.
        /// </summary>
        public static bool IsStartEnd(this ConnectionType enu)
        {
            return enu == ConnectionType.StartEndConnections;
        }

        /// <summary>
        /// Treats the zero value of the enum as no connection chosen.
        /// </summary>
        public static bool IsValidConnection(this ConnectionType enu)
        {
            return enu != 0;
        }

        public static bool IsOwnNestedConnection(this ConnectionType enu)
        {
            return enu == ConnectionType.VerticalOwnNestedConnections ||
                   enu == ConnectionType.HorizontalOwnNestedConnections;
        }

        /// <summary>
        /// StartEndConnections matches here and in IsStartEnd, so it belongs to both the
        /// point-based group and the start/end group.
        /// </summary>
        public static bool IsConnection(this ConnectionType enu)
        {
            return enu == ConnectionType.VerticalConnections ||
                   enu == ConnectionType.HorizontalConnections || enu == ConnectionType.StartEndConnections;
        }

        /// <summary>
        /// True for the own-nested types and the three plain connection types, including
        /// StartEndConnections.
        /// </summary>
        public static bool IsConnectedByIntersectionPointBased(this ConnectionType enu)
        {
            return enu.IsOwnNestedConnection() || enu.IsConnection();
        }

        /// <summary>
        /// StrColumnToStrFramingJoins counts as an L/T join even though its host is a column, in
        /// line with the column entry of the join table.
        /// </summary>
        public static bool IsLtJoins(this ConnectionType enu)
        {
            return enu == ConnectionType.WallJoins || enu == ConnectionType.PartJoins ||
                   enu == ConnectionType.StrFramingJoins || enu == ConnectionType.StrColumnToStrFramingJoins;
        }

        public static bool IsFacesConnection(this ConnectionType enu)
        {
            return enu == ConnectionType.TopAndBottomFaces || enu == ConnectionType.StartAndEndFaces;
        }

        /// <summary>
        /// Returns null for any category that is not a key in the L/T join table, including the -1
        /// placeholder.
        /// </summary>
        public static ConnectionType? GetLtJoinFromCategory(this BuiltInCategory bic)
        {
            // The join-table check runs first, so each branch below is reached only for one of the
            // table's four keys. OST_Floors, for example, returns null even though FloorPerimeter
            // exists.
            if (ConnectionEnumUtils.IsConfigurationOfCategoryIsAllowedToHaveEndConnections(bic))
            {
                if (bic == BuiltInCategory.OST_Walls)
                    return ConnectionType.WallJoins;

                if (bic == BuiltInCategory.OST_StructuralFraming)
                    return ConnectionType.StrFramingJoins;

                if (bic == BuiltInCategory.OST_StructuralColumns)
                    return ConnectionType.StrColumnToStrFramingJoins;

                if (bic == BuiltInCategory.OST_Parts)
                    return ConnectionType.PartJoins;
            }

            return null;
        }

        /// <summary>
        /// HorizontalRealIntersection is counted here but is not in the intersection-type checks
        /// above.
        /// </summary>
        public static bool IsLeftRigt(this ConnectionType enu)
        {
            return enu == ConnectionType.Horizontal || enu == ConnectionType.HorizontalNoIntersection ||
                   enu == ConnectionType.HorizontalOwnNestedConnections ||
                   enu == ConnectionType.HorizontalConnections || enu == ConnectionType.HorizontalRealIntersection;
        }

        /// <summary>
        /// Forwards to IsVertical, so top/bottom and vertical always give the same answer.
        /// </summary>
        public static bool IsTopBottom(this ConnectionType enu)
        {
            return enu.IsVertical();
        }
    }
}
