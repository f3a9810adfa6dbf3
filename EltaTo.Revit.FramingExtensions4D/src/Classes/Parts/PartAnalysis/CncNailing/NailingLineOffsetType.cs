namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    /// <summary>
    /// A sheathing nailing setting row: the nailing lines measured from the side, split and own edges
    /// (numbered as shown in the grid), the centre lines, the nail spacings, the nailing device, the
    /// nailing to studs, headers and rotated plates, the nailer filters and the stagger at splits.
    /// </summary>
    public enum NailingLineOffsetType
    {
        FromSideEdge_Nr1,
        FromSideEdge_Nr1_Top,
        FromSideEdge_Nr1_Bottom,
        FromSideEdge_Nr1_Vertical,
        FromSideEdge_Nr1_Left,
        FromSideEdge_Nr1_Right,
        FromParallelSplitEdge_Nr2,
        FromSelf_Nr3,
        FromSelfEnd_Nr4,
        FromSelfEnd_Nr4Studs,
        FromSplitingEdge_Nr5,
        FromSplitingEdgeVertical_Nr5,
        MinimalFromSideEdge_Nr6,
        VerticalCenterNailingbyWidth,
        HorizontalCenterNailingbyLength,
        NLEndHorizontalAtSplit_Nr9,
        NLEndVerticalAtSplit_Nr10,
        NailingSpacing,
        NailingSpacingInterior,
        NailingSpacingExterior,
        NailingDeviceIndex,
        NailToStuds,
        TopHeaderNailedWithStuds,
        RotatedTopPlateNailedWithStuds,
        NailersFilteringRules,
        StaggerOffsetAtSplit
    }
}
