using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// The cuts between the members of a framed host once its frame is built.
    /// </summary>
    public class FrameCutter
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;

        public FrameCutter(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
        }

        /// <summary>
        /// With coping asked for in the frame's tool settings, the vertical members are cut by the
        /// plates, the noggings by the members they cross and the opening members by their
        /// headers, sills and plates; the vertical blocks and support studs are always cut by
        /// their own settings. Returns true when the user stopped framing.
        /// </summary>
        public bool CutFrame()
        {
            Document doc = _frameHost.Document;
            if (_frame.CommonWallFrameInfo?.ToolsSettings?.UseCopingOrCutting == true)
            {
                _frame.CopeBeamsBetweenTopAndBottom(doc);
                _frame.CopeBridgingAndNogging(doc, _frame.GetAllFrameBeamsParticipatingInNoggingsCut(doc));
                OpeningCutter.UpdateOpeningCoping(_frame, doc);
            }

            var blockCutter = new VerticalBlockDoubleCutCutter(_frame, doc);
            blockCutter.Cut();
            blockCutter.CutSupports();
            return EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser;
        }
    }
}
