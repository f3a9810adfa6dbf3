namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// How the offsets of a row are measured on a sloped layer: across the layer, or vertically.
    /// </summary>
    public enum ExternalInternalType
    {
        Perpendicular,
        Vertically
    }
}
