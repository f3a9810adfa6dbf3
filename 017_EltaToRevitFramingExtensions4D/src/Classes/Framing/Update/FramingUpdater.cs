using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Brings the members of a framed layer up to date with its frame: it holds the frame, its
    /// frame manager, the opening boxes and the plate splits the updaters share, and writes the
    /// frame back on its host.
    /// </summary>
    public class FramingUpdater : IFrameUpdate
    {
        /// <summary>
        /// Ridge beams are rebuilt with the plates unless a plate update turns this off for its run.
        /// </summary>
        public static bool UPDATE_RIDGE_BEAMS = true;

        /// <summary>
        /// Set while the left side of a frame is updated, cleared for the right side.
        /// </summary>
        public static bool UpdatingLeft;

        public WallFramingManager _frameManager;

        public TotalFrame _frame;

        public List<OrientedXYZBox> OpeningBoxes = new List<OrientedXYZBox>();

        public List<SegmentSplitInfo> _neededTJoinSplits = new List<SegmentSplitInfo>();

        public List<SegmentSplitInfo> _neededTopBottomPlateSplits = new List<SegmentSplitInfo>();

        /// <summary>
        /// Reconnects the plates around the ridges deleted in the framing pass.
        /// </summary>
        public DeleteRidgeReconnectPlates DeletedRidgeManager { get; set; }

        private readonly Document _doc;

        private readonly FramingHost _frameHost;

        private readonly ConfigurationType _configurationType;

        private readonly HostObjectProfileInLayer _frameHostProfile;

        /// <summary>
        /// The updater a frame manager keeps for the frame it frames.
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType configurationType, HostObjectProfileInLayer frameHostProfile)
        {
            _doc = doc;
            _frameHost = frameHost;
            _configurationType = configurationType;
            _frameHostProfile = frameHostProfile;
        }

        /// <summary>
        /// The updater of a frame that stands on its host; its frame manager is the frame's own.
        /// </summary>
        public FramingUpdater(FramingHost frameHost, TotalFrame frame)
            : this(frameHost.Document, frameHost, frame.GetConfigurationType(), null)
        {
            Init(frame);
        }

        /// <summary>
        /// The updater of a frame on the given layer of its host, with the profile of that layer
        /// taken as the configuration asks (the current layer's own profile or the host's).
        /// </summary>
        public FramingUpdater(Document doc, FramingHost frameHost, CompoundStructureLayerInfo layer, ConfigurationType configurationType,
            bool frameLayersByCurrentLayerProfile, TotalFrame frame)
            : this(doc, frameHost, configurationType,
                HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(frameHost, layer, frameLayersByCurrentLayerProfile, frame.GetOffsetInfo()))
        {
            _frame = frame;
            _frameManager = new WallFramingManager(frameHost, layer, frame.DefaultFrameInfo, frame);
            OpeningBoxes = _frameManager.GetOpeningBoxes(true);
        }

        /// <summary>
        /// Set by the manager that applies a configuration to a framed layer, whose update keeps
        /// the members the configuration leaves as they are.
        /// </summary>
        public bool IsApplyManagerUpdater { get; set; }

        /// <summary>
        /// The layer the frame frames.
        /// </summary>
        public CompoundStructureLayerInfo MainLayer => _frame?.LayerInfo?.MainLayer ?? _frameManager?.Frame?.LayerInfo?.MainLayer;

        public HostObjectProfileInLayer FrameHostProfile => _frameHostProfile ?? _frameManager?.FrameHostProfile;

        public static FramingUpdater GetUpdaterForFrame(FramingHost frameHost, TotalFrame frame)
        {
            return new FramingUpdater(frameHost, frame);
        }

        /// <summary>
        /// Takes the frame to update, with the frame manager and the opening boxes built for it.
        /// </summary>
        public void Init(TotalFrame frame)
        {
            _frame = frame;
            _frameManager = WallFramingManager.GetFrameManager(_frameHost, frame);
            OpeningBoxes = _frameManager.GetOpeningBoxes(true);
        }

        /// <summary>
        /// Shows the progress bar for an update, as a new run when startNew is set, with the caption
        /// given and a cancel button when the user may stop the update.
        /// </summary>
        public static void StartProgress(bool startNew, string caption = "", bool showCancelButton = false)
        {
            if (!string.IsNullOrEmpty(caption))
            {
                Progress.Show(caption, startNew, showCancelButton);
            }
            else
            {
                Progress.Show(startNew, showCancelButton);
            }
        }

        /// <summary>
        /// Deletes the details placed in the frame: those on its horizontals, on its studs and
        /// joists and its additional details.
        /// </summary>
        public static void DeleteAllDetails(TotalFrame frame, Document doc)
        {
            var details = new List<FamilyInstance>();
            details.AddRange(frame.DetailsOnHorizontalManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            details.AddRange(frame.DetailsOnStudsJoistsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            details.AddRange(frame.AdditionalDetailsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
            DocumentUtils.DeleteElements(doc, details.Where(x => x != null && x.IsValidObject).Select(x => x.UniqueId).Distinct().ToList());
        }

        public FrameMarker GetFrameMarker()
        {
            return FrameMarker.GetFrameMarker(_frame, _frameHost);
        }

        public FramePolygon GetFramePolygon()
        {
            return _frameManager.GetFramePolygon();
        }

        /// <summary>
        /// Writes the frame back on its host.
        /// </summary>
        public void PersistChanges()
        {
            _frame.PersistOn(_frameHost, MainLayer);
        }

        /// <summary>
        /// A box around the members of each of the frame's openings; with includeAdditionalElements
        /// a box around each of its additional elements too.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(bool includeAdditionalElements)
        {
            var boxes = new List<OrientedBoundingBoxFromElements>();
            TotalFrame frame = _frame ?? _frameManager?.Frame;
            var frameVectors = frame?.CommonWallFrameInfo?.FrameV;
            if (frameVectors == null)
            {
                return boxes;
            }

            foreach (FrameOpening opening in frame.FrameOpenings ?? new List<FrameOpening>())
            {
                AddBox(boxes, frameVectors, opening.GetAllBeams(_doc, false, false));
            }

            if (includeAdditionalElements)
            {
                foreach (FamilyInstance element in frame.GetAllAditionalElementsVerticalAndHorizontal(_doc))
                {
                    AddBox(boxes, frameVectors, new List<FamilyInstance> { element });
                }
            }

            return boxes;
        }

        private static void AddBox(List<OrientedBoundingBoxFromElements> boxes, EltaTo.Geometry.FrameVectors frameVectors, List<FamilyInstance> members)
        {
            var box = new OrientedBoundingBoxFromElements(frameVectors.Normal, frameVectors.LeftToRight, frameVectors.BottomToTop, members);
            if (box.mergedBox != null)
            {
                boxes.Add(box);
            }
        }

        /// <summary>
        /// Frames the frame again on its host: the frame manager works out every member the frame
        /// needs and moves, creates or deletes its members to match, and the frame is written
        /// back on its host. The progress bar is shown as asked; the action runs after an update
        /// that was not stopped. Returns true when the user stopped the update.
        /// </summary>
        public bool UpdateFrame(TotalFrame frame, bool startNewProgress = true, string progressCaption = null, bool showCancelButton = false,
            System.Action afterUpdate = null, bool headerFromWrongSideOnVirtualLayers = false)
        {
            if (_frame != frame || _frameManager == null)
            {
                Init(frame);
            }

            StartProgress(startNewProgress, progressCaption ?? string.Empty, showCancelButton);
            if (_frameManager.FrameWall())
            {
                return true;
            }

            PersistChanges();
            afterUpdate?.Invoke();
            return false;
        }

        /// <summary>
        /// Updates the frame as one step of a larger update; false when it was stopped.
        /// </summary>
        public bool Update(TotalFrame frame)
        {
            return !UpdateFrame(frame, false);
        }

        /// <summary>
        /// Brings the frame up to date with the model before its settings are changed, so the
        /// change starts from the members as they stand; true when the user stopped it.
        /// </summary>
        public bool UpdateBeforeModify()
        {
            return UpdateFrame(_frame, true, null, true);
        }

        /// <summary>
        /// The flange of the plate segment at the end of the frame on the side: half the width of
        /// the frame end's first member, over which the plate's end stands. It is written to the
        /// plate's members at that end and returned.
        /// </summary>
        public double SetFlangeForTop(bool left, ProfileSegment segment)
        {
            EndFrameSegment side = left ? _frame?.GetLeftEndFrameSegment() : _frame?.GetRightEndFrameSegment();
            FamilyInstance sideMember = side?.GetFirstFramingBeam(_doc);
            double flange = sideMember == null ? 0 : FramingBeamUtils.GetB(sideMember) / 2;
            foreach (FamilyInstance plate in segment?.GetAllBeams(_doc) ?? new List<FamilyInstance>())
            {
                FramingParameterUtils.SetParameterValue(plate, left ? "Start Flange" : "End Flange", flange);
            }

            return flange;
        }
    }
}
