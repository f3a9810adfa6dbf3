using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.JoinedOpenings.Modify;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Lets the user change the configuration of one framed opening in the modeless opening
    /// dialog and frames the host again when the dialog is accepted.
    /// </summary>
    public class OpeningModifyer
    {
        private readonly Document _doc;

        public OpeningModifyer(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
        }

        /// <summary>
        /// Cancelled when the host's first frame holds no opening of the id; otherwise Succeeded
        /// as soon as the dialog is shown, the frame being updated later on OK.
        /// </summary>
        public Result PromptToChangeOpeningParameters(WallAndFrames selectedFrameHost, string openingId, BeamTypesCahce beamCache, Element selectedElement)
        {
            TotalFrame frame = selectedFrameHost.Frames[0];
            FramingHost frameHost = selectedFrameHost.FrameHost;
            FrameOpening fOpening = SegmentsInFameExtensions.SearchOpening(frame, openingId, frameHost);
            if (fOpening == null)
            {
                return Result.Cancelled;
            }

            JoinedOpeningSubOpeningModifyer.ShowModifyOpeningForm(fOpening, frame, _doc, beamCache, selectedElement,
                () => new FramingUpdater(frameHost, frame).UpdateFrame(frame));
            return Result.Succeeded;
        }
    }
}
