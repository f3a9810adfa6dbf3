namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AdditionalHorizontalElement
{
    /// <summary>
    /// Puts additional horizontal noggings that run the length of the frame, measured from the
    /// point their settings lock them to.
    /// </summary>
    public class AdditionalHorizontalLongNoggingsCreator
    {
    }
}
