namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewCrop
{
    /// <summary>
    /// Crop region settings of the views of one dimensioning configuration, saved with it.
    /// </summary>
    public class CropRegionSettings
    {
    }
}
