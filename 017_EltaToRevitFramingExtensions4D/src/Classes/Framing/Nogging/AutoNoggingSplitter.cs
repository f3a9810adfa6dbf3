namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// Splits the noggings of a frame where they cross the members that split them, for the frame
    /// manager of the frame whose noggings are created or updated.
    /// </summary>
    public class AutoNoggingSplitter
    {
        private readonly WallFramingManager _frameManager;

        public AutoNoggingSplitter(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }
    }
}
