using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    /// <summary>
    /// Lays out the studs of a frame and places their members.
    /// </summary>
    public class StudCreator : StudCreatorUpdaterBase
    {
        public StudCreator(WallFramingManager frameManager, FrameBoxes frameBoxes) : base(frameManager, frameBoxes)
        {
        }

        /// <summary>
        /// True when the user cancelled framing meanwhile.
        /// </summary>
        public bool CreateStuds()
        {
            // A frame framed before moves the members of the studs it has to the new layout.
            if (_frameManager.Frame.GetStudSegments(false).Count > 0)
            {
                new StudUpdater(_frameManager, _frameBoxes).UpdateStuds();
                return IsCancelled();
            }

            _frameManager.Frame.VerticalSegmentGroups = GetStudGroups();
            PlaceStudMembers();
            return IsCancelled();
        }
    }
}
