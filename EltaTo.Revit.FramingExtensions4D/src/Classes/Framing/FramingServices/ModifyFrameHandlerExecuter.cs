namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The modes of the framing window when it edits framing already made.
    /// </summary>
    public static class ModifyFrameHandlerExecuter
    {
        /// <summary>
        /// The whole frame of a host is edited: apart from the modes of a single T join (1) or
        /// frame join (2).
        /// </summary>
        public const int EDIT_FRAME = 0;
    }
}
