namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.SymbolicFamily
{
    /// <summary>
    /// The symbolic preview of an opening that a custom connection's screen shows; a connection
    /// keeps the one it was given.
    /// </summary>
    public class SymbolicOpeningPreviewManager
    {
    }
}
