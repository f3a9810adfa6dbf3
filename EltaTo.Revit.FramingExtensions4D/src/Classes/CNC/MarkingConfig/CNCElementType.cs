namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The kind of element whose marking rule a CNC export uses: wall (plates), stud, wooden detail,
    /// CLT panel or sheathing.
    /// </summary>
    public enum CNCElementType
    {
        Wall,
        Stud,
        WoodenDetail,
        CltPanel,
        Sheathing
    }
}
