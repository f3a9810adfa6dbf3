namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The settings tab of the block of members of an additional vertical element.
    /// </summary>
    public class AdditionalVerticalElementBlockVm
    {
    }
}
