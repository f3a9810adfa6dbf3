namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The end of a frame whose bays take the noggings of a row: both ends, the start side, the
    /// end side, or bays laid out by sections and bay lengths.
    /// </summary>
    public enum BaysPossitionType
    {
        Both,
        StartSide,
        EndSide,
        BaySectionsAndBayLengths
    }
}
