namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// Which face of a nogging an array's offset is measured to: its centre, its bottom or its top.
    /// </summary>
    public enum MeasureTo
    {
        Center,
        Bottom,
        Top
    }
}
