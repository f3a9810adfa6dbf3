namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The settings tab of a nogging block: its members and their types.
    /// </summary>
    public class NoggingBlockVm
    {
    }
}
