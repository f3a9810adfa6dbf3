namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The king studs on both sides of an opening, outside the trimmers, laid as trimmer studs
    /// are.
    /// </summary>
    public class KingStudManager : TrimmerStudManager
    {
    }
}
