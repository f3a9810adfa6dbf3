using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// A header piece of joined openings the top cripples are laid over, with the opening whose
    /// cripple settings they take.
    /// </summary>
    public class JoinedOpeningCrippleCreationData
    {
        public SharedSegmentAndHeader Header { get; set; }

        public FrameOpening Opening { get; set; }
    }
}
