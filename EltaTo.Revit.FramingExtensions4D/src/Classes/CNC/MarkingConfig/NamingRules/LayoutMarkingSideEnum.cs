namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// The side of a member that its marks and layout positions are projected to or labelled on: its
    /// outer, inner, left or right face; a position mark can also take the side of the member it
    /// connects to.
    /// </summary>
    public enum LayoutMarkingSideEnum
    {
        Outer,
        Inner,
        Left,
        Right,
        ByConnectedMember
    }
}
