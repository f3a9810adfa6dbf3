namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The hosts a nogging row is placed in: all of them, only structural or only non-structural
    /// ones.
    /// </summary>
    public enum FrameHostStructuralFilter
    {
        None,
        Structural,
        NonStructutral
    }
}
