namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// What a row of added horizontal members is made of.
    /// </summary>
    public class AdditonalElementSettings
    {
        public NoggingBlock Block { get; set; }
    }
}
