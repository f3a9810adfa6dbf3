namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Which bays of a frame get diagonal noggings: none, all of them, only the bays under
    /// horizontal plates, only those under sloped plates, or the bays chosen by the frame
    /// (after the rows before it).
    /// </summary>
    public enum DiagonalNoggingPlacementType
    {
        None,
        All,
        OnlyHorizontal,
        OnlySloped,
        Automatic
    }
}
