namespace EltaTo.Revit.FramingExtensions4D.Configs
{
    /// <summary>
    /// How the members of a secondary frame are written to the CNC export; a new configuration keeps
    /// the first kind.
    /// </summary>
    public enum SecondaryFramingElementsType
    {
        AsFrameMembers
    }
}
