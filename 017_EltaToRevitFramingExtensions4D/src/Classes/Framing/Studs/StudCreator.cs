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
        /// True when the user cancelled framing meanwhile.
        /// </summary>
        public bool CreateStuds()
        {
            _frameManager.Frame.VerticalSegmentGroups = GetStudGroups();
            PlaceStudMembers();
            return IsCancelled();
        }
    }
}
