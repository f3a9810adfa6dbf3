namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The layered types of an opening's sill: the first layer, the angled one and the third.
    /// </summary>
    public class SillLayeredTypes<T> : LayeredTypes<T> where T : SerializedTypeByDepth
    {
    }
}
