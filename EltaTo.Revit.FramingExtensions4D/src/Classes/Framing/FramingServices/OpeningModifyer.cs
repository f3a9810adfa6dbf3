using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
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
        private readonly UIDocument _uiDoc;

        public OpeningModifyer(UIDocument uiDoc)
        {
            _doc = uiDoc.Document;
            _uiDoc = uiDoc;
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

        /// <summary>
        /// The openings selected (opening elements framed in their hosts), or those picked: the
        /// opening dialog shows the first of them, and on OK the settings chosen there are given
        /// to every one of them. Cancelled when no framed opening is picked; otherwise Succeeded as
        /// soon as the dialog is shown.
        /// </summary>
        public Result PromptToChangeOpeningsParameters()
        {
            var openings = SelectionUtils.GetSelectedElementsOrPrompt(_uiDoc,
                new StudSelectionManager.PredicateSelectionFilter(x => FramedOpenings(new List<Element> { x }).Any()),
                Localization.GetString("messageSelectOpenings", "Select the openings"));
            SelectionUtils.ClearSelection(_uiDoc);
            var first = FramedOpenings(openings).FirstOrDefault();
            if (first == null)
            {
                return Result.Cancelled;
            }

            JoinedOpeningSubOpeningModifyer.ShowModifyOpeningForm(first.Item3, first.Item2, _doc, DefaultSettingsUtilities.InitMaterialClassTypes(_doc, false),
                openings[0], () => ChangeOpenings(first.Item3, openings));
            return Result.Succeeded;
        }

        /// <summary>
        /// Each of the openings (opening elements framed in their hosts) takes the settings and the
        /// configuration name of the source opening; each frame holding one of them is updated
        /// once.
        /// </summary>
        public void ChangeOpenings(FrameOpening source, List<Element> openings)
        {
            foreach (var inFrame in FramedOpenings(openings).GroupBy(x => x.Item2))
            {
                foreach (var (_, frame, opening) in inFrame)
                {
                    opening.InitialConfigurationName = source.InitialConfigurationName;
                    FrameOpeningSettingsApplier.ApplyDefault(opening, source.OpeningSettings as FrameInfoOpeningConfig, _doc, frame);
                }

                new FramingUpdater(inFrame.First().Item1, inFrame.Key).UpdateFrame(inFrame.Key);
            }
        }

        /// <summary>
        /// The framed openings of the elements, each with the host and the frame (read once a
        /// host) that frame it; elements that are no opening of a frame are left out.
        /// </summary>
        private static List<System.Tuple<FramingHost, TotalFrame, FrameOpening>> FramedOpenings(List<Element> elements)
        {
            var result = new List<System.Tuple<FramingHost, TotalFrame, FrameOpening>>();
            foreach (var byHost in elements.Where(x => (x as FamilyInstance)?.Host != null).GroupBy(x => ((FamilyInstance)x).Host.Id))
            {
                var frameHost = new FramingHost(((FamilyInstance)byHost.First()).Host);
                foreach (var frame in frameHost.GetTotalFramesFromElement())
                {
                    result.AddRange(byHost.Select(x => frame.SearchOpening(x.UniqueId, frameHost)).Where(x => x != null)
                        .Select(x => System.Tuple.Create(frameHost, frame, x)));
                }
            }

            return result;
        }
    }
}
