namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    /// <summary>
    /// The settings tab of the trimmer studs of one side of an opening.
    /// </summary>
    public class CustomTrimmerVmBase
    {
    }
}
