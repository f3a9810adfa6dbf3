namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// How the top cripples of an opening are made: as single studs, or as a panel.
    /// </summary>
    public enum CrippleType
    {
        Studs,
        Panel
    }
}
