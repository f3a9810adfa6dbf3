namespace EltaTo.Revit.Extentions.BID.WallJoins.Enums
{
    public enum WallConnectionType
    {
        EndToEnd, TType, EndToEndWithGap, NoConnection, TTypeWithGap, LType
    }
    public enum WallShorteningType
    {
        AtStartPoint, AtEndPoint, AtBothEnds, ShorthenOneEnd, LenthenOneEnd
    }
}
