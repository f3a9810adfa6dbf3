namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Which ends of a member get their formula values calculated.
    /// </summary>
    public enum CalculateFormulasForEnds
    {
        Both,
        Start,
        End
    }
}
