namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The diagonal noggings of a nogging row.
    /// </summary>
    public class DiagonalNoggingSettings
    {
        public DiagonalNoggingPlacementType PlacementType { get; set; } = DiagonalNoggingPlacementType.None;
    }
}
