namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// How an array's offset is measured on a sloped frame: along the frame, vertically or
    /// horizontally.
    /// </summary>
    public enum OffsetCalculationType
    {
        Perpendicular,
        Vertically,
        Horizontally
    }
}
