using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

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

        /// <summary>
        /// Deletes the details placed in the frame and drops the settings they were placed by, so
        /// that updating the frame or its details does not place them again; the frame is written
        /// back on its host.
        /// </summary>
        public static void DeleteDetails(FramingHost frameHost, TotalFrame frame)
        {
            DeleteAllDetails(frame, frameHost.Document);
            frame.DetailsOnHorizontalManager = null;
            frame.DetailsOnStudsJoistsManager = null;
            frame.AdditionalDetailsManager = null;
            frame.FrameDetailsId = new FrameDetailsIdentity();
            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
        }

        /// <summary>
        /// Lays the frame's studs anew at the largest even spacing no larger than the spacing set:
        /// the distance between its ends parted into as few equal bays as keep within it. The
        /// spacing found is kept on the frame, which is written back on its host.
        /// </summary>
        public static void UpdateByMaxSpacing(FramingHost frameHost, TotalFrame frame)
        {
            var updater = GetUpdaterForFrame(frameHost, frame);
            var left = TotalFrameUtils.GetLeftRightOrigin(updater._frameManager, FrameSide.Left);
            var right = TotalFrameUtils.GetLeftRightOrigin(updater._frameManager, FrameSide.Right);
            var info = frame.CommonWallFrameInfo;
            if (left != null && right != null && info.Spacing > 0)
            {
                var length = PointUtils.GetDistance(left, right, frameHost.Fv.LeftToRight);
                info.Spacing = length / Math.Ceiling(length / info.Spacing);
            }

            updater.UpdateFrame(frame);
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
        public List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(bool includeAdditionalElements = false)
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
            // FrameWall lays the plates and end members in segments of its own: the members of those the frame holds go first.
            frame.GetAllPlateSegments().Concat<VerticalFrameSegment>(frame.SideSegments ?? new List<EndFrameSegment>()).ToList().ForEach(x => x.RemoveAllBeams(_doc));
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
            /// <summary>
        /// Brings the frame's additional vertical blocks up to date with the frame, then copes,
        /// braces and fills the formulas of its members around the openings.
        /// </summary>
        public void UpdateAdditionalElements(TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes,
            List<OrientedBoundingBoxFromElements> externalElementBoxes)
        {
            new AdditionalBlockUpdater(frameManager, frameManager.GetFramePolygon()).Update();
            new AdditionalVerticalElementShortUpdater(frameManager, openingBoxes ?? new List<OrientedXYZBox>()).Update(frame);
        }

        /// <summary>
        /// Places the frame's additional details as its details configuration sets them; the
        /// document is regenerated first when the members were just framed. True when the user
        /// stopped it.
        /// </summary>
        public bool UpdateDetails(bool regenerateFirst)
        {
            if (regenerateFirst)
            {
                DocumentRefreshUtils.RegenerateDocument(_doc);
            }

            if (_frame?.AdditionalDetailsManager?.Settings != null)
            {
                new AdditionalDetailsCreator(_frameManager, null).Create(_frame.AdditionalDetailsManager);
            }

            return Progress.IsShown && Progress.WasTerminatedByUser;
        }

        public void UpdateSideSegments(TotalFrame frame, bool fromProfile, bool shortUpdate)
        {
            UpdateSideSegments(frame, _frameManager, fromProfile, shortUpdate);
        }

        /// <summary>
        /// Brings the end members of the frame up to date: a side without its end segment gets
        /// one along the side of the host's profile (its line taken anew from the profile when
        /// asked), with the join its wall makes at that end, and the members of each end are
        /// placed as its connection sets them. On the short path, where only the ends change,
        /// the plates are then shortened to the new ends.
        /// </summary>
        public void UpdateSideSegments(TotalFrame frame, WallFramingManager frameManager, bool fromProfile, bool shortUpdate)
        {
            frame.SideSegments ??= new List<EndFrameSegment>();
            ProfileCurveModel profile = frameManager.FrameHostProfileCurveModel;
            foreach (FrameSide side in new[] { FrameSide.Left, FrameSide.Right })
            {
                Curve sideCurve = (side == FrameSide.Left ? profile?.LeftSideCurves : profile?.RightSideCurves)?.FirstOrDefault();
                EndFrameSegment segment = frame.GetSideSegment(side);
                bool isNew = segment == null;
                if (isNew)
                {
                    if (sideCurve == null)
                    {
                        continue;
                    }

                    segment = new EndFrameSegment { Side = side };
                    frame.SideSegments.Add(segment);
                }

                if ((fromProfile || isNew) && sideCurve != null)
                {
                    segment.ProfileCurve ??= new ProfileCurve();
                    segment.ProfileCurve.SetCurve(sideCurve);
                }

                WallJoinInfo join = side == FrameSide.Left ? frameManager.WallConnectionInfo?.CoreStartInfo : frameManager.WallConnectionInfo?.CoreEndInfo;
                if (join != null)
                {
                    segment.JoinType = join.WallJoinType;
                }

                if (segment.ConnectionConfig?.CustomConnection != null)
                {
                    new CustomJoinFramer(frameManager).UpdateSideProfileBeams(frameManager.FrameHost, frameManager.FrameHost.Document, segment,
                        frameManager.FrameHostLevel, frame);
                }
            }

            if (shortUpdate)
            {
                TopProfileUpdaterFactory.Create(frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false)
                    .ShorthenToSide(frameManager.NeededTopProfileModel);
                BottomProfileUpdaterFactory.Create(frame, frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false)
                    .ShorthenToSide(frameManager.NeededBottomProfileModel);
            }
        }

        /// <summary>
        /// After the openings are framed the end members are placed again on the lines they have.
        /// </summary>
        public void ReUpdateSides(TotalFrame frame, WallFramingManager frameManager)
        {
            UpdateSideSegments(frame, frameManager, false, false);
        }

        /// <summary>
        /// Where the plates split at the T joins of the frame: at the gap a joined wall leaves in
        /// the layer and at the splits the frame records for its T joins and gaps. With the wall's
        /// core ends given, only splits between them count.
        /// </summary>
        public List<SegmentSplitInfo> RecalculateNeedSplits(CoreConnectionInfo connectionInfo)
        {
            TotalFrame frame = _frame ?? _frameManager.Frame;
            var splits = new List<SegmentSplitInfo>();
            foreach (TJoinInfo tJoin in frame.TJoinsManger?.TJoins ?? new List<TJoinInfo>())
            {
                if (tJoin.LayerGap == null)
                {
                    continue;
                }

                XYZ center = tJoin.CenterSegment?.ProfileCurve?.GetStartPoint();
                if (tJoin.LayerGap.SplitPlane == null && center != null)
                {
                    tJoin.LayerGap.SplitPlane = new FrameDatumPlane(_frameManager.FrameHost,
                        Plane.CreateByNormalAndOrigin(_frameManager.FramesVectors.LeftToRight, center));
                }

                splits.Add(tJoin.LayerGap);
            }

            splits.AddRange((frame.SplitsOfFrame?.Splits ?? new List<SegmentSplitInfo>())
                .Where(x => x.SplitReason == SplitReasons.TJoin || x.SplitReason == SplitReasons.GapInLayer));
            if (connectionInfo?.CoreStart == null || connectionInfo.CoreEnd == null)
            {
                return splits.Distinct().ToList();
            }

            XYZ along = connectionInfo.CoreEnd - connectionInfo.CoreStart;
            double length = along.GetLength();
            return splits.Distinct().Where(x =>
            {
                if (x.SplitPlane == null || length < 1e-9)
                {
                    return true;
                }

                double position = (x.SplitPlane.FramePlane.Origin - connectionInfo.CoreStart).DotProduct(along) / length;
                return position > 1e-9 && position < length - 1e-9;
            }).ToList();
        }

        /// <summary>
        /// The splits a plate update takes: those at the T joins and those the frame records for
        /// its top and bottom plates.
        /// </summary>
        public void PrepareSplitInfo(CoreConnectionInfo connectionInfo)
        {
            _neededTJoinSplits = RecalculateNeedSplits(connectionInfo ?? _frameManager.WallConnectionInfo);
            _neededTopBottomPlateSplits = (_frame.SplitsOfFrame?.Splits ?? new List<SegmentSplitInfo>())
                .FindAll(x => x.SplitReason == SplitReasons.TopBottomPlateSplit);
            _neededTopBottomPlateSplits.FindAll(x => x.SplitPlane == null).ForEach(x => x.SplitPlane = PlateSplitPlane(x));
        }

        /// <summary>
        /// The plane of a plate split read back without it (it is not stored): across the frame, through the point
        /// of an automatic split or the start of the stud it was split at; null for neither.
        /// </summary>
        private FrameDatumPlane PlateSplitPlane(SegmentSplitInfo split)
        {
            double[] point = split.GetSerializedSetting<double[]>(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint);
            XYZ origin = point?.Length == 3
                ? new XYZ(point[0], point[1], point[2])
                : (_doc.GetElement(split.GetSetting(SettingsConstants.SplitingStudUID) ?? string.Empty) as FamilyInstance)?.GetLocationCurveLineAsCopy()?.GetEndPoint(0);
            return origin == null ? null : new FrameDatumPlane(_frameManager.FrameHost,
                Plane.CreateByNormalAndOrigin(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), origin));
        }

        /// <summary>
        /// Where the wall meets another in a V at an end, the plates at that end take the join's
        /// angle; elsewhere they take none.
        /// </summary>
        public void UpdateVJoinParameters(TotalFrame frame)
        {
            CoreConnectionInfo connection = _frameManager.WallConnectionInfo;
            SetVJoinAngle(frame, connection?.CoreStartInfo, true);
            SetVJoinAngle(frame, connection?.CoreEndInfo, false);
        }

        private void SetVJoinAngle(TotalFrame frame, WallJoinInfo join, bool atStart)
        {
            double angle = join != null && join.WallJoinType == WallJoinType.V
                ? TopBottomVJoinExtender.RecalculateJoinAngleT(join.AngleBetweenWalls)
                : 0;
            var plates = frame.GetTopPlateSegments().Concat(frame.GetBottomPlateSegments(true)).Where(x => x?.ProfileCurve != null).ToList();
            if (plates.Count == 0)
            {
                return;
            }

            XYZ leftToRight = _frameManager.FramesVectors.LeftToRight;
            Func<ProfileSegment, double> position = x => x.ProfileCurve.GetStartPoint().DotProduct(leftToRight);
            double outer = atStart ? plates.Min(position) : plates.Max(x => x.ProfileCurve.GetEndPoint().DotProduct(leftToRight));
            foreach (ProfileSegment plate in plates)
            {
                double end = atStart ? position(plate) : plate.ProfileCurve.GetEndPoint().DotProduct(leftToRight);
                if (Math.Abs(end - outer) < 1e-6)
                {
                    foreach (FamilyInstance beam in plate.GetAllBeams(_doc))
                    {
                        FramingParameterUtils.SetParameterValue(beam, atStart ? GLOBAL_PARAMETERS.V_JOIN_ANGLE_START : GLOBAL_PARAMETERS.V_JOIN_ANGLE_END, angle);
                    }
                }
            }
        }

        /// <summary>
        /// The frame takes the profile nodes of its needed top and bottom profiles, which the
        /// ridge studs may have changed.
        /// </summary>
        public void UpateProfileNodes(TotalFrame frame)
        {
            frame.TopProfileNodes = _frameManager.NeededTopProfileModel.ProfileNodes;
            frame.BottomProfileNodes = _frameManager.NeededBottomProfileModel.ProfileNodes;
        }

        /// <summary>
        /// Places the members of each T join of the frame again, clear of the boxes given.
        /// True when the user stopped it.
        /// </summary>
        public bool UpdateT(List<OrientedXYZBox> openingBoxes)
        {
            return UpdateTJoins(_frame.TJoinsManger?.TJoins ?? new List<TJoinInfo>(), openingBoxes);
        }

        /// <summary>
        /// Once the studs stand, the T joins whose middle line lies within a stud's width of a
        /// stud are placed again, so their members come clear of it.
        /// </summary>
        public bool ReUpdateIntersectedTJoins()
        {
            XYZ leftToRight = _frameManager.FramesVectors.LeftToRight;
            var studs = _frame.GetAllFrameBeams(_doc, false, false).Where(BeamCreator.IsStudForFormulas).ToList();
            var intersected = (_frame.TJoinsManger?.TJoins ?? new List<TJoinInfo>()).Where(tJoin =>
            {
                XYZ center = tJoin.CenterSegment?.ProfileCurve?.GetStartPoint();
                return center != null && studs.Any(stud =>
                    LocationUtils.GetLocationCurveCurve(stud) is Curve line
                    && Math.Abs((line.GetEndPoint(0) - center).DotProduct(leftToRight)) < FramingBeamUtils.GetB(stud));
            }).ToList();
            return UpdateTJoins(intersected, OpeningBoxes);
        }

        private bool UpdateTJoins(List<TJoinInfo> tJoins, List<OrientedXYZBox> openingBoxes)
        {
            foreach (TJoinInfo tJoin in tJoins)
            {
                if (new CustomTJoinFramer().CreateUpdate(_frameHost, _doc, _frame, tJoin, _frameManager.FrameHostLevel, openingBoxes,
                        FrameHostProfile, tJoin.LayerGap))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Brings only the top plates up to date with the frame's splits, written back on the host when asked.
        /// </summary>
        public void ShortTopPlatesUpdate(TotalFrame frame, bool persist)
        {
            ShortTopUpdate(frame, false, persist);
        }

        public void ShortTopCoverPlatesUpdate(TotalFrame frame, bool persist)
        {
            ShortTopUpdate(frame, true, persist);
        }

        public void ShortBottomPlatesUpdate(TotalFrame frame, bool persist)
        {
            ShortBottomUpdate(frame, false, persist);
        }

        public void ShortBottomPadUpdate(TotalFrame frame, bool persist)
        {
            ShortBottomUpdate(frame, true, persist);
        }

        private void ShortTopUpdate(TotalFrame frame, bool topCover, bool persist)
        {
            if (_frame != frame || _frameManager == null)
            {
                Init(frame);
            }

            PrepareSplitInfo(null);
            TopProfileModel needed = topCover
                ? _frameManager.GetNeededTopProfileModel(true, TmpProfileSideDataUtils.GetProfileSideData(frame, true).SideWidth)
                : _frameManager.NeededTopProfileModel;
            TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, topCover)
                .Update(topCover ? frame.GetCurrentTopCoverProfileModel() : frame.GetCurrentTopPlatesProfileModel(), needed, true, true, true, !topCover, true);
            if (persist)
            {
                PersistChanges();
            }
        }

        private void ShortBottomUpdate(TotalFrame frame, bool bottomPad, bool persist)
        {
            if (_frame != frame || _frameManager == null)
            {
                Init(frame);
            }

            PrepareSplitInfo(null);
            BottomProfileModel needed = bottomPad ? _frameManager.GetNeededBottomProfileModel(true) : _frameManager.NeededBottomProfileModel;
            BottomProfileUpdaterFactory.Create(frame, _frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, bottomPad)
                .UpdateBottomSegments(bottomPad ? frame.GetCurrentBottomPadProfileModel() : frame.GetCurrentBottomPlatesBottomProfileModel(), needed,
                    true, true, true, !bottomPad, true);
            if (persist)
            {
                PersistChanges();
            }
        }
    }
}
