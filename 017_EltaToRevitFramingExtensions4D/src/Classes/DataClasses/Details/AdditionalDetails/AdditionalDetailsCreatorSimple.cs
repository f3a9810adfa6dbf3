namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// Puts the details of a configuration for additional details onto the given studs and plates.
    /// </summary>
    public class AdditionalDetailsCreatorSimple
    {
    }
}
