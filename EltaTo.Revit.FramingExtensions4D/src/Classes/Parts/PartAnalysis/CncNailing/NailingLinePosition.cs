namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    /// <summary>
    /// A nailing line placed by a named layout position instead of an offset; None when the offset the user entered applies (UserValue).
    /// </summary>
    public enum NailingLinePosition
    {
        None,
        UserValue
    }
}
