namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// Whose flange a plate end is measured to: the frame's own member, or an external element
    /// the end meets (a ridge, a plate of another row).
    /// </summary>
    public enum StartFlangeType
    {
        Internal,
        External
    }
}
