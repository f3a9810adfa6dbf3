/*
 * Sorts ConnectionDirection values into families through extension predicates: plain top/bottom,
 * left/right and start/end sides, intersection-point-based vertical and horizontal variants with
 * OwnHosted forms, butt, L, T, ST, free and end-180 joins, and faces. Broad predicates are built
 * by OR-ing narrower ones. For example, IsEndConnection joins the butt, end-180, free and ST
 * start/end checks. Private helpers test the Start/End-suffixed variants.
 * ConvertToSimpleConnectionFromStartOrEndConnection collapses some of those variants to their base
 * value. GetLocationOrLocations expands a double-sided value into its single sides.
 */
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public static class ConnectionDirectionExtensions
    {
        public static bool IsTopSimple(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.Top;
        }

        public static bool IsBottomSimple(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.Bottom;
        }

        public static bool IsTopAndBottomSimple(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.TopAndBottom;
        }

        /// <summary>
        /// In these "Full" checks, "Full" means both single sides plus their combined value. Here
        /// that is Left, Right and LeftAndRight.
        /// </summary>
        public static bool IsLeftRightFull(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.Left || enu == ConnectionDirection.Right ||
                   enu == ConnectionDirection.LeftAndRight;
        }

        /// <summary>
        /// Composes the three simple checks, so it is true for exactly Top, Bottom and
        /// TopAndBottom.
        /// </summary>
        public static bool IsTopBottomFull(this ConnectionDirection enu)
        {
            return IsTopSimple(enu) ||
                   IsBottomSimple(enu) || IsTopAndBottomSimple(enu);
        }

        public static bool IsStartEndFull(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.Start || enu == ConnectionDirection.End ||
                   enu == ConnectionDirection.StartAndEnd;
        }

        /// <summary>
        /// Covers only the plain intersection-point-based horizontal values. The OwnHosted variants
        /// have their own check below.
        /// </summary>
        public static bool IsConnectedByIntersectionPointBasedHorizontal(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.LeftByIntersectionPointBased ||
                   enu == ConnectionDirection.RightByIntersectionPointBased ||
                   enu == ConnectionDirection.LeftAndRightByIntersectionPointBased;
        }

        public static bool IsConnectedByIntersectionPointBasedVertical(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.BottomByIntersectionPointBased ||
                   enu == ConnectionDirection.TopByIntersectionPointBased ||
                   enu == ConnectionDirection.TopAndBottomByIntersectionPointBased;
        }

        public static bool IsConnectedByIntersectionPointBasedOwnHostedVertical(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.BottomByIntersectionPointBasedOwnHosted ||
                   enu == ConnectionDirection.TopByIntersectionPointBasedOwnHosted ||
                   enu == ConnectionDirection.TopAndBottomByIntersectionPointBasedOwnHosted;
        }

        public static bool IsConnectedByIntersectionPointBasedOwnHostedHorizontal(this ConnectionDirection enu)
        {
            return enu == ConnectionDirection.LeftByIntersectionPointBasedOwnHosted ||
                   enu == ConnectionDirection.RightByIntersectionPointBasedOwnHosted ||
                   enu == ConnectionDirection.LeftAndRightByIntersectionPointBasedOwnHosted;
        }

        /// <summary>
        /// The union of both vertical intersection-point sets: six values in all, with and without
        /// OwnHosted.
        /// </summary>
        public static bool IsTopBottomPointConnectedFull(this ConnectionDirection enu)
        {
            return IsConnectedByIntersectionPointBasedOwnHostedVertical(enu) ||
                   IsConnectedByIntersectionPointBasedVertical(enu);
        }

        /// <summary>
        /// Includes the ST start/end variants but not plain STConnection, which IsConnection covers
        /// instead. It also covers all T, L and ST butt forms, EndConnection and its start/end
        /// forms, and FreeStart, FreeEnd and FreeEndPoint.
        /// </summary>
        public static bool IsEndConnection(this ConnectionDirection connection)
        {
            return IsButtConnection(connection) ||
                   IsEnd180Connection(connection) ||
                   IsFreeConnection(connection) ||
                   IsStConnectionStartOrEnd(connection);
        }

        public static bool IsFreeConnection(this ConnectionDirection connection)
        {
            return IsFreeConnectionStartOrEnd(connection) || connection == ConnectionDirection.FreeEndPoint;
        }


        /// <summary>
        /// End-180 means EndConnection plus EndConnectionStart and EndConnectionEnd.
        /// </summary>
        public static bool IsEnd180Connection(this ConnectionDirection connection)
        {
            return IsEndConnectionStartOrEnd(connection) || connection == ConnectionDirection.EndConnection;
        }

        public static bool IsFreeOrEnd180Connection(this ConnectionDirection connection)
        {
            return IsFreeConnection(connection) || IsEnd180Connection(connection);
        }

        public static bool IsButtConnection(this ConnectionDirection connection)
        {
            // Covers the T, L and ST butt families together with their Start/End-suffixed forms.
            return IsTButtConnection(connection) || IsLButtConnection(connection) || IsStButtConnection(connection);
        }


        public static bool IsLButtConnection(this ConnectionDirection connection)
        {
            return IsLButtConnectionStartOrEnd(connection) || connection == ConnectionDirection.LButtConnection;
        }

        public static bool IsTButtConnection(this ConnectionDirection connection)
        {
            return (connection == ConnectionDirection.TButtConnection ||
                    connection == ConnectionDirection.TButtConnectionStart ||
                    connection == ConnectionDirection.TButtConnectionEnd);
        }

        public static bool IsStButtConnection(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.STButtConnection || IsStButtConnectionStartOrEnd(connection);
        }


        /// <summary>
        /// The widest L/T test: plain T/X/L/ST connections plus every end connection.
        /// </summary>
        public static bool IsAnyLTConnection(this ConnectionDirection connection)
        {
            return IsConnection(connection) || IsEndConnection(connection);
        }


        /// <summary>
        /// Tests only the four plain values. LConnectionStart, LConnectionEnd and the ST start/end
        /// forms are not counted here.
        /// </summary>
        public static bool IsConnection(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.TConnection ||
                   connection == ConnectionDirection.XConnection ||
                   connection == ConnectionDirection.LConnection || connection == ConnectionDirection.STConnection;
        }

        /// <summary>
        /// Compared with IsAnyLTConnection, this leaves out the free connections and
        /// STStartConnection/STEndConnection. Butt and end-180 forms remain.
        /// </summary>
        public static bool IsLTOrLTButtConnection(this ConnectionDirection connection)
        {
            return IsConnection(connection) || IsButtConnection(connection) || IsEnd180Connection(connection);
        }
        
        /// <summary>
        /// Adds TopAndBottom to the four strict faces values. TopAndBottomOwnFaces is in neither
        /// set.
        /// </summary>
        public static bool IsFacesConnection(this ConnectionDirection connection)
        {
            return connection.IsFacesStrict() || connection == ConnectionDirection.TopAndBottom;
        }
        public static bool IsFacesStrict(this ConnectionDirection connection)
        { 
            return connection == ConnectionDirection.BottomOwnFaces ||
                connection == ConnectionDirection.TopOtherFaces ||
                connection == ConnectionDirection.BottomOtherFaces ||
                connection == ConnectionDirection.TopOwnFaces;
        }

        /// <summary>
        /// Groups the Start/End-suffixed free, L and ST variants. The L butt and end-connection
        /// start/end forms are not included. ConnectionEnumUtils rejects every value in this group.
        /// </summary>
        public static bool IsStartOrEndConnectionVariation(this ConnectionDirection connection)
        {
            return IsFreeConnectionStartOrEnd(connection) || IsLConnectionStartOrEnd(connection) ||
                   IsStConnectionStartOrEnd(connection);
        }
        


        /// <summary>
        /// These private helpers each match the two Start/End-suffixed members of one family. Being
        /// private, they are usable only inside this class.
        /// </summary>
        private static bool IsEndConnectionStartOrEnd(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.EndConnectionStart ||
                   connection == ConnectionDirection.EndConnectionEnd;
        }
        private static bool IsFreeConnectionStartOrEnd(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.FreeStart || connection == ConnectionDirection.FreeEnd;
        }
        private static bool IsLButtConnectionStartOrEnd(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.LButtStartConnection ||
                   connection == ConnectionDirection.LButtEndConnection;
        }
        private static bool IsLConnectionStartOrEnd(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.LConnectionStart || connection == ConnectionDirection.LConnectionEnd;
        }

        private static bool IsStConnectionStartOrEnd(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.STEndConnection ||
                   connection == ConnectionDirection.STStartConnection;
        }
        private static bool IsStButtConnectionStartOrEnd(this ConnectionDirection connection)
        {
            return connection == ConnectionDirection.STButtEndConnection ||
                   connection == ConnectionDirection.STButtStartConnection;
        }


        /// <summary>
        /// Maps the end-connection, free, L butt and L start/end variants to their base value. For
        /// example, LButtEndConnection gives LButtConnection and FreeStart gives FreeEndPoint. The
        /// ST and ST butt start/end forms and every other value come back unchanged. The four tests
        /// match disjoint values, so their order does not change the result.
        /// </summary>
        public static ConnectionDirection ConvertToSimpleConnectionFromStartOrEndConnection(
            this ConnectionDirection connection)

        {
            if (IsEndConnectionStartOrEnd(connection))
            {
                return ConnectionDirection.EndConnection;
            }

            if (IsFreeConnectionStartOrEnd(connection))
            {
                return ConnectionDirection.FreeEndPoint;
            }

            if (IsLButtConnectionStartOrEnd(connection))
            {
                return ConnectionDirection.LButtConnection;
            }

            if (IsLConnectionStartOrEnd(connection))
            {
                return ConnectionDirection.LConnection;
            }

            return connection;
        }

        /// <summary>
        /// Five values count as double-sided. Only four of them have a case in the switch of
        /// GetLocationOrLocations.
        /// </summary>
        public static bool IsDoubleSidedDirection(this ConnectionDirection direction)
        {
            return direction == ConnectionDirection.TopAndBottom ||
                   direction == ConnectionDirection.LeftAndRight ||
                   direction == ConnectionDirection.StartAndEnd ||
                   direction == ConnectionDirection.TopAndBottomOwnFaces ||
                   direction == ConnectionDirection.StartAndEndOwnFaces;
        }


        /// <summary>
        /// A lazy iterator: nothing runs until it is enumerated. TopAndBottom yields Top, Bottom
        /// and then TopAndBottom itself. A single-sided value such as Left yields only Left.
        /// </summary>
        public static IEnumerable<ConnectionDirection> GetLocationOrLocations(this ConnectionDirection location)
        {
            if (location.IsDoubleSidedDirection())
            {
                switch (location)
                {
                    case ConnectionDirection.TopAndBottom:
                        yield return ConnectionDirection.Top;
                        yield return ConnectionDirection.Bottom;
                        break;
                    case ConnectionDirection.LeftAndRight:
                        yield return ConnectionDirection.Left;
                        yield return ConnectionDirection.Right;
                        break;
                    case ConnectionDirection.StartAndEnd:
                        yield return ConnectionDirection.Start;
                        yield return ConnectionDirection.End;
                        break;
                    case ConnectionDirection.TopAndBottomOwnFaces:
                        yield return ConnectionDirection.TopOwnFaces;
                        yield return ConnectionDirection.BottomOwnFaces;
                        break;
                }
            }

            // Runs for every input, after the pair for the double-sided cases, so the original
            // value is always the last item.
            yield return location;
        }
    }
}
