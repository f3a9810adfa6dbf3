namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The level of a sloped layer an array's offset is measured on: its centre, its top face or
    /// its bottom face.
    /// </summary>
    public enum ArrayNoggingOffsetType
    {
        OnLayerCenter,
        OnLayerTop,
        OnLayerBottom
    }
}
