using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays out the studs of a newly framed frame and places their members.
    /// </summary>
    public class StudCreator : StudCreatorUpdaterBase
    {
        public StudCreator(WallFramingManager frameManager, FrameBoxes frameBoxes) : base(frameManager, frameBoxes)
        {
        }

        /// <summary>
        /// True when the user cancelled framing meanwhile. A frame framed again (an update) hands
        /// the members of its studs, with their settings, to the new layout as the stud updater
        /// does, so no member of the old layout is left behind.
        /// </summary>
        public bool CreateStuds()
        {
            new StudUpdater(_frameManager, _frameBoxes).UpdateStuds();
            return IsCancelled();
        }
    }
}
