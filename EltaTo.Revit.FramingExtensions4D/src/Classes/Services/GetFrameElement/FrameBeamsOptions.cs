namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement
{
    /// <summary>
    /// What a search for the beams of a frame by kind takes in besides the frame's own members.
    /// </summary>
    public class FrameBeamsOptions
    {
        /// <summary>
        /// Frame elements copied onto the frame or added to it from outside count with the kind
        /// they were given.
        /// </summary>
        public bool IncludeExternalElements { get; set; }

        /// <summary>
        /// Additional details go on copied and added studs as on the frame's own studs.
        /// </summary>
        public static FrameBeamsOptions GetAdditionalDetailsStudOptions()
        {
            return new FrameBeamsOptions { IncludeExternalElements = true };
        }
    }
}
