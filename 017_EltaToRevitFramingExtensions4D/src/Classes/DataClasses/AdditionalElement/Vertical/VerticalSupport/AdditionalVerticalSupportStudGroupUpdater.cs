namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport
{
    /// <summary>
    /// Rebuilds the studs of a group of additional vertical support studs.
    /// </summary>
    public class AdditionalVerticalSupportStudGroupUpdater
    {
    }
}
