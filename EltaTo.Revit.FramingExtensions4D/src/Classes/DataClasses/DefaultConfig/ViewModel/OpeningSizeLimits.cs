namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The smallest openings the framing frames: an opening narrower or lower than the limits
    /// is left to the studs around it.
    /// </summary>
    public class OpeningSizeLimits
    {
        public double MinWidth { get; set; }

        public double MinHeight { get; set; }
    }
}
