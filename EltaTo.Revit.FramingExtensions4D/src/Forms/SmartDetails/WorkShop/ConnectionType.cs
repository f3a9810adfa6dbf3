namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How a rule finds the elements connected to its host. The zero value means no connection is chosen.
    /// </summary>
    public enum ConnectionType
    {
        None = 0,
        Horizontal,
        Vertical,
        HorizontalNoIntersection,
        VerticalNoIntersection,
        HorizontalRealIntersection,
        StartEndVirtualIntersection,
        HorizontalConnections,
        VerticalConnections,
        StartEndConnections,
        HorizontalOwnNestedConnections,
        VerticalOwnNestedConnections,
        VerticalParallelElementBelowAbove,
        FloorPerimeter,
        WallJoins,
        PartJoins,
        StrFramingJoins,
        StrColumnToStrFramingJoins,
        TopAndBottomFaces,
        StartAndEndFaces,
        UseConnectionType2D,
        SW
    }
}
