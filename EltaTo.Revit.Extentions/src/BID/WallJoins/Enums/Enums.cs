/*
 * Enumerates wall connection kinds and wall shortening modes. Both take implicit values from zero
 * in declaration order, so reordering renumbers them.
 */
namespace EltaTo.Revit.Extentions.BID.WallJoins.Enums
{
    public enum WallConnectionType
    {
        EndToEnd, TType, EndToEndWithGap, NoConnection, TTypeWithGap, LType,
        NotConnected, EndPointAtEndPoint, EndPointNearEndPoint, EndPointAtMiddle, EndPointNearMiddle, TJoin, Continuous, Dependent, TShape3D, VShape3D
    }
    public enum WallShorteningType
    {
        AtStartPoint, AtEndPoint, AtBothEnds, ShorthenOneEnd, LenthenOneEnd
    }
}
