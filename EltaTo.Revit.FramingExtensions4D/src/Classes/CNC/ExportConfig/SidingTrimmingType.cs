namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The siding edges that the CNC trims: opening edges, the ends of vertical and horizontal panels,
    /// and the tool operations (flat catch, corner cut, cutters, control joint groove).
    /// </summary>
    public enum SidingTrimmingType
    {
        OpeningTopEdge_Nr1,
        OpeningSideEdges_Nr2,
        OpeningSideEdgesLeft_Nr2,
        OpeningSideEdgesRight_Nr2,
        OpeningBottomEdge_Nr3,
        VerticalPanelTopEnd_Nr4,
        VerticalPanelBottomEnd_Nr5,
        HorizontalPanelEnds,
        HorizontalPanelLeftEnd,
        HorizontalPanelRightEnd,
        FlatCatch,
        CornerCut,
        BlankCutter,
        SideCutter,
        ControlJointGroove
    }
}
