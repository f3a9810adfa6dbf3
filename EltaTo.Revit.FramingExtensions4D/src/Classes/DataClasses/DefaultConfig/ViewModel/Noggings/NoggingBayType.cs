namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The bays noggings are laid in: long bays (between the studs that run through), short bays
    /// (between every two studs), or bays split at double studs.
    /// </summary>
    public enum NoggingBayType
    {
        Long,
        Short,
        SplitAtDouble
    }
}
