using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;

namespace EltaTo.Revit.InsertExtensions.Intersections
{
    public partial class ConnectionFinderByRule
    {
        /// <summary>
        /// The joints at the host's ends of the kind asked for: straight (end to end) joints, L butt
        /// and T butt joints, at either end or at the start or end alone. Start, End and Right180End
        /// are the straight joints at one end, LeftStart, RightStart and LeftEnd the L butt joints
        /// there. Any other kind has no end joints.
        /// </summary>
        public IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection)
        {
            var otherConnection = _rule.IsSidePointRule() ? _lConnection : _emptyConnection;
            switch (connectionDirection)
            {
                case ConnectionDirection.EndConnection:
                    return GetConnectionEnds(_endConnection, otherConnection, true);
                case ConnectionDirection.EndConnectionStart:
                case ConnectionDirection.Start:
                    return GetConnectionEnds(_endConnectionStart, otherConnection, true);
                case ConnectionDirection.EndConnectionEnd:
                case ConnectionDirection.End:
                case ConnectionDirection.Right180End:
                    return GetConnectionEnds(_endConnectionEnd, otherConnection, true);
                case ConnectionDirection.LButtConnection:
                    return GetConnectionEnds(_lButtConnection, otherConnection);
                case ConnectionDirection.LButtStartConnection:
                case ConnectionDirection.LeftStart:
                case ConnectionDirection.RightStart:
                    return GetConnectionEnds(_lButtStartConnection, otherConnection);
                case ConnectionDirection.LButtEndConnection:
                case ConnectionDirection.LeftEnd:
                    return GetConnectionEnds(_lButtEndConnection, otherConnection);
                case ConnectionDirection.TButtConnection:
                    return GetConnectionEnds(_tButtConnection, otherConnection);
                case ConnectionDirection.TButtConnectionStart:
                    return GetConnectionEnds(_tButtStartConnection, otherConnection);
                case ConnectionDirection.TButtConnectionEnd:
                    return GetConnectionEnds(_tButtEndConnection, otherConnection);
                default:
                    return new List<EndConnectionData>();
            }
        }
    }
}
