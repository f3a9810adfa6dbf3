/*
 * Writes identification and sorting parameters onto the Revit elements that make up one host's
 * generated framing. SetFramingMark(TotalFrame) walks the frame's component groups in a fixed
 * order: plates, side segments, vertical studs, ridge, openings, T joins, profile ridges,
 * noggings, bracing, additional elements, copied external elements and details. For each group it
 * collects the beams, looks up StudMarkParameters for a StudType in the MarkConfig, and writes the
 * shared parameters, cut length and volume onto each element. Beside the marking, FmModuleWriter
 * and related writers fill module parameters for several groups. All of this shares the config,
 * host mark and host captured by the constructors, and most steps swallow their own exceptions so
 * that a failure skips only that branch.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    /// <summary>
    /// Every public constructor chains to the private FrameMarker(FramingHost) first, so
    /// _framingHost, _doc and the unconnected-height name are set before the mark config and host
    /// mark are assigned.
    /// </summary>
    public class FrameMarker
    {
        /// <summary>
        /// Source of the StudMarkParameters for each StudType. Each public constructor sets it,
        /// either from an argument or from MarkConfig.GetConfig.
        /// </summary>
        private readonly MarkConfig _markConf;
        private readonly Document _doc;
        /// <summary>
        /// Host mark written into "FM HostMemberSortMark" (and, depending on a global setting, "FM
        /// HostSortMark") on every element marked through the Element overloads, and passed to
        /// every FmModule writer.
        /// </summary>
        private readonly string _frameHostMark;
        /// <summary>
        /// Set only by the TotalFrame constructor. While it is null, SetElementMarkParameters does
        /// not write "Framing Configuration" at all.
        /// </summary>
        private readonly string _frameConfiguration;
        private readonly FramingHost _framingHost;
        /// <summary>
        /// Name of the host's WALL_USER_HEIGHT_PARAM definition, or null when the host has no such
        /// parameter. A null or empty name makes SetElementMarkParameters skip "#Unconnected
        /// Height".
        /// </summary>
        private string _unconnectedHeightDefinitionName;
        /// <summary>
        /// Stays false unless the TotalFrame constructor reads it from the tool settings. It is
        /// handed to each ErpParametersCopier created per element.
        /// </summary>
        private bool _copyParameters;
        /// <summary>
        /// Takes an already built mark config. With this constructor _frameConfiguration stays null
        /// and _copyParameters stays false.
        /// </summary>
        public FrameMarker(FramingHost frameHost, string frameHostMark, MarkConfig markConf) : this(frameHost)
        {
            _frameHostMark = frameHostMark;
            _markConf = markConf;
        }

        /// <summary>
        /// Builds the mark config from the configuration type alone, passing null for both host and
        /// layer to MarkConfig.GetConfig.
        /// </summary>
        public FrameMarker(ConfigurationType ct, FramingHost frameHost, string frameFrameHostMark) : this(frameHost)
        {
            _markConf = MarkConfig.GetConfig(ct, null, null);
            _frameHostMark = frameFrameHostMark;
        }

        /// <summary>
        /// frameHost must not be null, because its Document is read immediately. The public
        /// constructors rely on this running first.
        /// </summary>
        private FrameMarker(FramingHost frameHost)
        {
            _framingHost = frameHost;
            _doc = _framingHost.Document;
            // The null-conditional access turns a missing height parameter into a null name
            // instead of an exception.
            _unconnectedHeightDefinitionName =
                _framingHost.DirectFrameHost.GetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.Definition.Name;
        }

        /// <summary>
        /// The only constructor that fills all fields. The host mark is read from the host itself
        /// rather than passed in, and the configuration name and copy flag come from the frame's
        /// common info.
        /// </summary>
        public FrameMarker(TotalFrame frame, FramingHost frameHost, CompoundStructureLayerInfo mainLayer) : this(frameHost)
        {
            _markConf = MarkConfig.GetConfig(frame.GetConfigurationType(), frameHost, mainLayer);
            _frameHostMark = frameHost.DirectFrameHost.GetMark();
            _frameConfiguration = frame.CommonWallFrameInfo.InitialConfigurationName;
            _copyParameters = frame.CommonWallFrameInfo.ToolsSettings.CopyParametersFromHost;
        }

        /// <summary>
        /// Convenience factory that uses the frame's own main layer for the config lookup.
        /// </summary>
        public static FrameMarker GetFrameMarker(TotalFrame frame, FramingHost frameHost)
        {
            return new FrameMarker(frame, frameHost, frame.LayerInfo.MainLayer);
        }

        /// <summary>
        /// Writes the common parameter set in a fixed order inside one try. If any write throws,
        /// every later write in the sequence, including the ERP copy at the end, is skipped for
        /// this element, and the error is absorbed here.
        /// </summary>
        private void SetElementMarkParameters(Element el, StudMarkParameters markParameters, string wallMark)
        {
            try
            {
                el.SetParameterValue("Framing Member", markParameters.FramingMember);
                el.SetParameterValue("Framing Member Description", markParameters.FramingMemberDescription);
                el.SetParameterValue("Framing Member Mark", markParameters.FramingMemberMark);
                el.SetParameterValue("Framing Member Type", markParameters.FramingMemberType);
                el.SetParameterValue("CNC Configuration", markParameters.CncConfiguration);
                if (!string.IsNullOrEmpty(_unconnectedHeightDefinitionName))
                {
                    // The host's height value is read again for every element marked, then copied
                    // onto that element.
                    var unconnectedHeight = _framingHost.DirectFrameHost.GetParameterValueAsDoubleNotNullable(_unconnectedHeightDefinitionName);
                    el.SetParameterValue("#Unconnected Height", unconnectedHeight);
                }
                // The wood grade is written only when the global tool state reports the wood tool.
                if (GLOBAL_STATE.IsWoodTool())
                {
                    el.SetParameterValue("FM Wood Grade", markParameters.FmWoodGrade);
                }
                el.SetParameterValue("Framing", markParameters.Framing);
                // "FM HostSortMark" depends on a global setting, while "FM HostMemberSortMark" on
                // the next line always receives wallMark.
                SetFmHostSortMarkIfCreateSameAssemblies(el, wallMark);
                el.SetParameterValue("FM HostMemberSortMark", wallMark);
                el.SetParameterValue("FM Wall Layer", markParameters.ConfigurationType.GetDescription());
                // A host-link framing type takes precedence for "Framing Layer". An empty or
                // whitespace-only value falls back to the config's FramingLayer.
                if (!string.IsNullOrWhiteSpace(markParameters.FrameHostLinkFramingType))
                {
                    el.SetParameterValue("Framing Layer", markParameters.FrameHostLinkFramingType);
                }
                else
                {
                    el.SetParameterValue("Framing Layer", markParameters.FramingLayer);
                }

                if (_frameConfiguration != null)
                {
                    el.SetParameterValue("Framing Configuration", _frameConfiguration);
                }
                // A new copier is created for each element, driven by the copy flag fixed at
                // construction.
                var copier = new ErpParametersCopier(_framingHost, _copyParameters);
                copier.Copy(el);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Static so that callers without a marker can use it. When CREATE_SAME_ASSEMBLIES is false
        /// the element gets wallMark, for example "W1". When it is true the value is set to an
        /// empty string.
        /// </summary>
        public static void SetFmHostSortMarkIfCreateSameAssemblies(Element el, string wallMark)
        {
            if (!GLOBAL_SETTINGS.CREATE_SAME_ASSEMBLIES)
            {
                el.SetParameterValue("FM HostSortMark", wallMark);

            }
            else
            {
                el.SetParameterValue("FM HostSortMark", "");
            }
        }

        /// <summary>
        /// Entry point for a whole frame. It returns true whatever happens, including for a null
        /// frame. Exceptions raised directly in this body, outside the overloads' own catches, end
        /// the pass for every group after the failing one.
        /// </summary>
        public bool SetFramingMark(TotalFrame frame, bool startProgress = true)
        {
            try
            {
                if (frame != null)
                {
                    #region Plates

                    // Plates come first. SetTopPlateMarks also writes custom-join module
                    // parameters for the bottom plate and pad segments.
                    SetTopPlateMarks(frame);
                    SetBottomPlateMarks(frame);

                    #endregion

                    #region Frame Side Segments

                    SetFrameSideSegmentsMarks(frame);

                    #endregion

                    #region Vertical Studs

                    // For each group below, the marks are written before the matching FmModule
                    // writer runs.
                    if (frame.VerticalSegmentGroups != null)
                    {
                        SetFramingMark(frame.VerticalSegmentGroups, StudType.VerticalStud);
                        new FmModuleWriter(_doc, _frameHostMark).SetStudsFmModule(frame);
                    }

                    #endregion

                    #region Ridge

                    // The ridge segment is marked with RidgeStud, the same StudType used later for
                    // the top and bottom profile ridges.
                    if (frame.MiddleStudManager.Segment != null)
                    {
                        SetFramingMark(frame.MiddleStudManager.Segment, StudType.RidgeStud);
                        new FmModuleWriter(_doc, _frameHostMark).SetMiddleStudsFmModule(frame);
                    }

                    #endregion

                    #region Openings

                    // Openings are visited only when the frame reports it has any. The list
                    // overload also writes the openings' module parameters.
                    if (frame.HasFrameOpenings())
                    {
                        SetFramingMark(frame.FrameOpenings, frame);
                    }

                    #endregion

                    #region T Joins

                    SetTJoinsMarks(frame);

                    #endregion

                    #region External Wall Top and Bottom Ridges

                    // Top and bottom profile node lists are each optional. Only each node's Ridge
                    // receives the mark.
                    if (frame.TopProfileNodes != null)
                    {
                        SetFramingMark(frame.TopProfileNodes, StudType.RidgeStud);
                    }
                    if (frame.BottomProfileNodes != null)
                    {
                        SetFramingMark(frame.BottomProfileNodes, StudType.RidgeStud);
                    }

                    #endregion

                    #region Noggings

                    // Each horizontal nogging manager is split into top supports, bottom supports
                    // and ordinary noggings before marking. Only this manager kind also gets an
                    // FmModule pass.
                    frame.NoggingManagers?.Managers?.ForEach(noggingManager =>
                    {
                        SetFramingMark(noggingManager, StudType.NoggingStud, frame.SplitsOfFrame);
                        new FmModuleWriter(_doc, _frameHostMark).SetFmModule(noggingManager, frame);
                    });

                    frame.VerticalNoggingManagers?.Managers?.ForEach(noggingManager =>
                    {
                        SetFramingMark(noggingManager, StudType.VerticalNoggingStud, frame.SplitsOfFrame);
                    });

                    frame.CutOpeningNoggingManagers?.Managers?.ForEach(noggingManager =>
                    {
                        SetFramingMark(noggingManager, StudType.CutOpeningStud, frame.SplitsOfFrame);
                    });

                    // Passed without a null check here, because the NoggingsManager overload
                    // handles a null manager itself.
                    SetFramingMark(frame.VerticalFreeNoggingManager, StudType.VerticalFreeNoggingStud, frame.SplitsOfFrame);

                    #endregion

                    #region Bracing

                    // Braces from the bracing manager are marked first, then every item of the
                    // brace groups.
                    if (frame.BracingManager != null)
                    {
                        SetFramingMark(frame.BracingManager, StudType.BracingStud);
                    }
                    SetBraceGroupsMarks(frame);

                    #endregion

                    #region Additional Elements

                    // Additional elements: horizontal noggings, studs, vertical supports,
                    // vertical-face details, and vertical blocks, which are marked as
                    // PreassembledOpening.
                    if (frame.AdditionalElementsManager != null)
                    {
                        SetAdditionalHorNoggingsFramingMark(frame);
                        SetAdditionalStudFramingMark(frame);
                        SetAdditionalVerticalSupportFramingMark(frame);
                        SetFramingMark(frame.AdditionalElementsManager.GetAllDetailsOnVerticalFace(_doc),
                            StudType.DetailsOnVerticalFace);
                        SetFramingMark(frame.AdditionalElementsManager.AdditionalVerticalBlocksManager);
                    }


                    #endregion


                    #region External frame elements

                    // Copied external elements mark themselves by calling back into this marker,
                    // so they see the same config and host mark.
                    frame.ExternalAdditionalFrameElements?.CopiedFrameElements?.SetFramingMark(this);

                    #endregion

                    #region Details

                    // Details are marked last through the same helper that
                    // WriteFramingMarkForDetails exposes.
                    SetFramingMarkForDetails(frame);

                    #endregion

                }


            }
            catch
            {

            }


            return true;
        }

        /// <summary>
        /// The writer call fills the module parameters and returns the collection that then
        /// receives HorAdditionalElementStud marks.
        /// </summary>
        public void SetAdditionalHorNoggingsFramingMark(TotalFrame frame)
        {
            if (frame.AdditionalElementsManager != null)
            {
                var newInst = new FmModuleWriter(_doc, _frameHostMark)
                    .SetAdditionalHorNoggingsFmModule(frame, _doc);
                SetFramingMark(newInst, StudType.HorAdditionalElementStud);
            }
        }

        /// <summary>
        /// Same as the frame overload but works on a given list. A null list does nothing.
        /// </summary>
        public void SetAdditionalHorNoggingsFramingMark(List<AdditionalElementCreateData> horNoggings)
        {
            if (horNoggings != null)
            {
                var newInst = new FmModuleWriter(_doc, _frameHostMark)
                    .SetAdditionalHorNoggingsFmModule(horNoggings, _doc);
                SetFramingMark(newInst, StudType.HorAdditionalElementStud);
            }
        }

        /// <summary>
        /// A null frame yields a null list through the null-conditional chain, which the list
        /// overload then ignores.
        /// </summary>
        public void SetAdditionalStudFramingMark(TotalFrame frame)
                {
                    SetAdditionalStudFramingMark(frame?.AdditionalElementsManager.Vertical);
                }
        
                /// <summary>
                /// Writes the module parameters for the given studs, then marks the returned items
                /// as VerAdditionalElementStud. A null list is skipped.
                /// </summary>
                public void SetAdditionalStudFramingMark(List<AdditionalVerticalCreateData> additionalStuds)
                {   
                    {
                        if (additionalStuds != null)
                        {
                            var newInst = new FmModuleWriter(_doc, _frameHostMark)
                                .SetAdditionalStudFmModule(additionalStuds, _doc);
                            SetFramingMark(newInst, StudType.VerAdditionalElementStud);
                        }
                    }
            
        
        
        
        }

        /// <summary>
        /// Like the horizontal nogging overload, but for vertical supports, marked as
        /// VerAdditionalElementSupportStud.
        /// </summary>
        public void SetAdditionalVerticalSupportFramingMark(TotalFrame frame)
        {
            if (frame.AdditionalElementsManager != null)
            {
                var newInst = new FmModuleWriter(_doc, _frameHostMark)
                    .SetAdditionalVerticalSupportFmModule(frame, _doc);
                SetFramingMark(newInst, StudType.VerAdditionalElementSupportStud);
            }
        }

        /// <summary>
        /// A null manager, or a null or empty Blocks collection, leaves everything unmarked.
        /// </summary>
        public void SetFramingMark(AdditionalVerticalBlockManager verticalBlocksManager)
        {
            if (verticalBlocksManager != null)
            {
                if (verticalBlocksManager.Blocks?.Any() == true)
                {
                    foreach (var block in verticalBlocksManager.Blocks)
                    {
                        SetFramingMark(block);
                    }
                }

            }
        }

        /// <summary>
        /// The block's module parameters are written first, and the writer's result is marked as
        /// PreassembledOpening.
        /// </summary>
        public void SetFramingMark(AdditionalVerticalBlock blockSegment)
        {
            var newInst = new FmModuleWriter(_doc, _frameHostMark)
                .SetFmModule(blockSegment);
            SetFramingMark(newInst, StudType.PreassembledOpening);
        }

        /// <summary>
        /// Side segments get a StudType derived from each segment's join type, then the frame-end
        /// module writer fills their module parameters.
        /// </summary>
        public void SetFrameSideSegmentsMarks(TotalFrame frame)
        {
            if (frame.SideSegments != null)
            {
                SetFramingMark(frame.SideSegments);
                new FrameEndsFMModuleWriter(frame, _doc, _frameHostMark).SetFmModule(frame.SideSegments);
            }
        }

        /// <summary>
        /// T-join center segments are marked as TJoinStud before their module parameters are
        /// written.
        /// </summary>
        public void SetTJoinsMarks(TotalFrame totalWallFrame)
        {
            if (totalWallFrame.TJoinsManger != null)
            {
                SetFramingMark(totalWallFrame.TJoinsManger, StudType.TJoinStud);
                new FmModuleWriter(_doc, _frameHostMark).SetFmModule(totalWallFrame.TJoinsManger);
            }
        }

        /// <summary>
        /// Brace groups use BracingGroupStud, which keeps them distinct from the loose braces
        /// marked as BracingStud.
        /// </summary>
        public void SetBraceGroupsMarks(TotalFrame totalWallFrame)
        {
            if (totalWallFrame.BracingGroupManager != null)
            {
                SetFramingMark(totalWallFrame.BracingGroupManager, StudType.BracingGroupStud);
            }
        }

        /// <summary>
        /// Bottom plate beams are marked as BottomStud and bottom pad beams as BottomPad. The
        /// module parameters for these segments are written in SetTopPlateMarks.
        /// </summary>
        void SetBottomPlateMarks(TotalFrame frame)
        {
            SetFramingMark(frame.GetAllBottomPlateBeams(_doc, false), StudType.BottomStud);
            SetFramingMark(frame.GetAllBottomPadBeams(_doc), StudType.BottomPad);
        }

        /// <summary>
        /// After marking top plates and covers, it builds a CustomJoinFmModuleManager for each
        /// segment of the four plate families (top, top cover, bottom, bottom pad). Each manager
        /// uses that segment's separate-block setting for the matching StudType, and a missing
        /// setting passes a null block.
        /// </summary>
        void SetTopPlateMarks(TotalFrame frame)
        {
            SetFramingMark(frame.GetAllTopPlateBeams(_doc, false), StudType.TopStud);
            SetFramingMark(frame.GetAllTopCoverBeams(_doc), StudType.TopCover);
            frame.GetTopPlateSegments().ForEach(
                delegate (ProfileSegment x)
                {
                    var customJoins = new CustomJoinFmModuleManager(PlateSegmentSeparateBlock.GetSegmentPlateSetting(x, frame, StudType.TopStud)?.Block);
                    customJoins.SetFmModuleParameters(
                x.ProfileCurve?.GetAllFramingBeams(), _doc, _frameHostMark);
                });

            frame.GetTopCoverPlateSegments().ForEach(delegate (ProfileSegment x)
            {
                var customJoins = new CustomJoinFmModuleManager(PlateSegmentSeparateBlock.GetSegmentPlateSetting(x, frame, StudType.TopCover)?.Block);
                customJoins.SetFmModuleParameters(
                x.ProfileCurve?.GetAllFramingBeams(), _doc, _frameHostMark);
            });
            frame.GetBottomPlateSegments(true).ForEach(delegate (ProfileSegment x)
            {
                var customJoins = new CustomJoinFmModuleManager(PlateSegmentSeparateBlock.GetSegmentPlateSetting(x, frame, StudType.BottomStud)?.Block);
                customJoins.SetFmModuleParameters(
                x.ProfileCurve?.GetAllFramingBeams(), _doc, _frameHostMark);
            });
            frame.GetBottomPadSegments().ForEach(delegate (ProfileSegment x)
            {
                var customJoins = new CustomJoinFmModuleManager(PlateSegmentSeparateBlock.GetSegmentPlateSetting(x, frame, StudType.BottomPad)?.Block);
                customJoins.SetFmModuleParameters(
                x.ProfileCurve?.GetAllFramingBeams(), _doc, _frameHostMark);
            });
        }

        /// <summary>
        /// Public entry for re-marking only the detail elements of a frame without running the full
        /// pass.
        /// </summary>
        public void WriteFramingMarkForDetails(TotalFrame totalWallFrame)
        {
            SetFramingMarkForDetails(totalWallFrame);
        }

        /// <summary>
        /// Each detail manager is optional. Additional details share the DetailsOnVerticalFace type
        /// with the vertical-face details from the additional-elements manager.
        /// </summary>
        private void SetFramingMarkForDetails(TotalFrame totalWallFrame)
        {
            if (totalWallFrame.VerticalHoleManager != null)
            {
                SetFramingMark(
                    totalWallFrame.VerticalHoleManager.GetAllBeams(_doc), StudType.VerHoleElement);
            }

            if (totalWallFrame.DetailsOnHorizontalManager != null)
            {
                SetFramingMark(
                    totalWallFrame.DetailsOnHorizontalManager.GetAllBeams(_doc),
                    StudType.DetailsOnHorizontal);
            }
            if (totalWallFrame.DetailsOnStudsJoistsManager != null)
            {
                SetFramingMark(
                    totalWallFrame.DetailsOnStudsJoistsManager.GetAllBeams(_doc),
                    StudType.DetailsOnStud);
            }

            if (totalWallFrame.AdditionalDetailsManager != null)
            {
                SetFramingMark(
                    totalWallFrame.AdditionalDetailsManager.
            GetAllBeams(_doc),
                    StudType.DetailsOnVerticalFace);
            }
        }

        /// <summary>
        /// Walks every group and every item inside it. A null manager or a null Groups collection
        /// marks nothing.
        /// </summary>
        private void SetFramingMark(BraceGroupManager bracingGroupManager,StudType studType)
        {
            try
            {
                if (bracingGroupManager != null)
                {
                    if (bracingGroupManager.Groups != null)
                    {
                        foreach (var group in bracingGroupManager.Groups)
                        {
                            foreach (var brace in @group.Items)
                            {
                                SetFramingMark(brace, studType);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// A null manager throws when Braces is read, and the catch leaves nothing marked.
        /// </summary>
        public void SetFramingMark(BracingManager bracingManager,StudType studType)
        {
            try
            {
                SetFramingMark(bracingManager.Braces, studType);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Each brace is marked through the single-element overload with the same StudType.
        /// </summary>
        private void SetFramingMark(List<DiagonalFrameSegment> braces,StudType studType)
        {
            try
            {
                if (braces != null)
                {
                    foreach (var brace in braces)
                    {
                        SetFramingMark(brace, studType);
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Noggings are paired with Array1 settings and Noggings2 with Array2. Rows that qualify as
        /// top or bottom supports are marked as such and removed, and only the remainder is marked
        /// with studType, using split-aware parameters.
        /// </summary>
        public void SetFramingMark(NoggingsManager nm, StudType studType,
            FrameSplits frameSplits)
        {
            try
            {
                if (nm != null)
                {
                    SetFramingMark(FilterOutTopBottomSupports(nm, nm.Noggings, nm.Settings?.Settings?.Array1), studType, frameSplits);
                    SetFramingMark(FilterOutTopBottomSupports(nm, nm.Noggings2, nm.Settings?.Settings?.Array2), studType, frameSplits);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Top supports are filtered first. When a row counts as a top support, the bottom filter
        /// receives an empty list, so a row is never marked as both.
        /// </summary>
        private List<HorizontalFrameSegment> FilterOutTopBottomSupports(NoggingsManager nm, List<HorizontalFrameSegment> noggings, ArrayNoggings array)
        {
            noggings = FilterOutTopSupports(nm, noggings, array);
            noggings = FilterOutBottomSupports(nm, noggings, array);
            return noggings;
        }

        /// <summary>
        /// When the row counts as a top support, every beam of every nogging gets
        /// TopSupportHeaderStud. An empty list is returned so the caller does not mark those beams
        /// a second time as noggings.
        /// </summary>
        private List<HorizontalFrameSegment> FilterOutTopSupports(NoggingsManager nm, List<HorizontalFrameSegment> noggings, ArrayNoggings array)
        {
            if (IsNoggingConsideredAsTopSupport(nm, array))
            {
                foreach (var nogging in noggings)
                {
                    SetFramingMark(nogging.GetAllBeams(_doc), StudType.TopSupportHeaderStud);
                }

                return new List<HorizontalFrameSegment>();
            }
            else
            {
                return noggings;
            }
        }

        /// <summary>
        /// Mirror of the top filter. Qualifying rows get BottomSupportSillStud, and an empty list
        /// is returned so they are not re-marked.
        /// </summary>
        private List<HorizontalFrameSegment> FilterOutBottomSupports(NoggingsManager nm, List<HorizontalFrameSegment> noggings, ArrayNoggings array)
        {
            if (IsNoggingConsideredAsBottomSupport(nm, array))
            {
                foreach (var nogging in noggings)
                {
                    SetFramingMark(nogging.GetAllBeams(_doc), StudType.BottomSupportSillStud);
                }

                return new List<HorizontalFrameSegment>();
            }
            else
            {
                return noggings;
            }
        }

        /// <summary>
        /// Collects the last beam of each nogging. Null noggings and noggings without beams are
        /// skipped, and a null list yields an empty result. Example: noggings with 3, 0 and 2 beams
        /// give 2 entries.
        /// </summary>
        public static List<FamilyInstance> GetTopSupportsFromNoggings(List<HorizontalFrameSegment> noggings, Document doc)
        {
            var ret = new List<FamilyInstance>();
            if (noggings != null)
            {
                foreach (var nogging in noggings)
                {
                    var beams = nogging?.GetAllBeams(doc);
                    var beam = beams?.LastOrDefault();
                    if (beam != null)
                    {
                        ret.Add(beam);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// All three conditions must hold: the array attaches to the plate side, runs from the top,
        /// and the manager's settings report long bays. A null array or manager yields false.
        /// </summary>
        public static bool IsNoggingConsideredAsTopSupport(NoggingsManager nm, ArrayNoggings array)
        {
            return array?.AttachToTopBottomPlateSide == true &&
                   array != null && ArrayFromTopBottomUtils.IsFromTop(array.ArrayDirection) &&
                   nm?.Settings?.Settings?.IsLongBays() == true;
        }

        /// <summary>
        /// The array must attach to the plate side and run from the bottom, and the placement
        /// limits must allow placement only on some kind of opening. A null array or manager yields
        /// false.
        /// </summary>
        public static bool IsNoggingConsideredAsBottomSupport(NoggingsManager nm, ArrayNoggings array)
        {
            return array?.AttachToTopBottomPlateSide == true &&
                   array != null && ArrayFromTopBottomUtils.IsFromBottom(array.ArrayDirection) &&
                   nm != null && NoggingPlacementLimitsUtils.AllowsOnlyOnSomeKindOfOpening(nm.Settings.Settings.Limits.PlacementLimits);
        }

        /// <summary>
        /// Parameters are resolved once per segment and shared by all of that segment's beams, so
        /// split pieces of one original stud all carry that stud's recorded identity.
        /// </summary>
        private void SetFramingMark(List<HorizontalFrameSegment> horizontalSegments, StudType studType, FrameSplits frameSplits)
        {
            // Starts from the config's parameters for studType. If a split record exists for the
            // segment's stored original UID and beam number, its four stored "Original..." values
            // replace the member, description, type and mark. Otherwise the config values stand.
            StudMarkParameters CopyOriginalMarkParametersForSplitSegment(HorizontalFrameSegment segment)
             {
                 var ret = _markConf.GetMarkParameters(studType);
                 segment.GetSerializedSetting("SplitedStudOriginalUnsplitedSegmentUID",
                     out string originalSegmentUid);
                 segment.GetSerializedSetting("SplitedStudOriginalUnsplitedSegmentBeamNumberInSegment",
                     out string originalBeamNumberInSegment);
                 // Both keys are the raw strings read back from the segment's serialized settings.
                 var split =
                     frameSplits.StudSplits.GetOriginalStudSplit(originalSegmentUid, originalBeamNumberInSegment);
                 if (split != null)
                 {
                     split.GetSerializedSetting("OriginalFramingMember", out string setting1);
                     ret.FramingMember = setting1;
                     split.GetSerializedSetting("OriginalFramingMemberDescription", out string setting2);
                     ret.FramingMemberDescription = setting2;
                     split.GetSerializedSetting("OriginalFramingMemberType", out string setting3);
                     ret.FramingMemberType = setting3;
                     split.GetSerializedSetting("OriginalFramingMemberMark", out string setting4);
                     ret.FramingMemberMark = setting4;
                 }

                 return ret;
             }
             try
             {
                 if (horizontalSegments != null)
                 {
                     foreach (var segment in horizontalSegments)
                     {
                         // Segments without a profile curve have no beams to mark and are skipped.
                         if (segment?.ProfileCurve != null)
                         {
                             var markParams = CopyOriginalMarkParametersForSplitSegment(segment);
                             foreach (var beam in segment.GetAllBeams(_doc))
                             {
                                 SetFramingMark(beam, markParams);
                             }
                         }
                     }
                 }
             }
             catch
             {
             }
        }

        /// <summary>
        /// Skips a null segment or one without a profile curve, otherwise marks all of its beams
        /// with studType.
        /// </summary>
        private void SetFramingMark(HorizontalFrameSegment segment, StudType studType)
        {
            try
            {
                if (segment?.ProfileCurve != null)
                {
                    SetFramingMark(
                        segment.GetAllBeams(_doc),
                        studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each top profile node contributes only its Ridge segment.
        /// </summary>
        private void SetFramingMark(List<TopProfileNode> nodes, StudType studType)
        {
            try
            {
                if (nodes != null)
                {
                    foreach (var node in nodes)
                    {
                        SetFramingMark(node, studType);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the top node list, for bottom profile nodes.
        /// </summary>
        private void SetFramingMark(List<BottomProfileNode> nodes, StudType studType)
        {
            try
            {
                if (nodes != null)
                {
                    foreach (var node in nodes)
                    {
                        SetFramingMark(node, studType);
                    }
                }
            }
            catch
            {
            }
        }

        private void SetFramingMark(TopProfileNode node, StudType studType)
        {
            try
            {
                if (node != null)
                {
                    SetFramingMark(node.Ridge, studType);
                }
            }
            catch
            {
            }
        }

        private void SetFramingMark(BottomProfileNode node, StudType studType)
        {
            try
            {
                if (node != null)
                {
                    SetFramingMark(node.Ridge, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null manager or a null TJoins list marks nothing. Otherwise each T join is marked in
        /// turn.
        /// </summary>
        private void SetFramingMark(TJoinManager tJoinManager, StudType studType)
        {
            try
            {
                if (tJoinManager != null)
                {
                    if (tJoinManager.TJoins != null)
                    {
                        foreach (var tJoinInfo in tJoinManager.TJoins)
                        {
                            SetFramingMark(tJoinInfo, studType);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the T join's CenterSegment is marked.
        /// </summary>
        private void SetFramingMark(TJoinInfo tJoinInfo, StudType studType)
        {
            try
            {
                if (tJoinInfo != null)
                {
                    SetFramingMark(tJoinInfo.CenterSegment, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The group's bottom-profile segments are cast to ProfileSegment, so the generic segment
        /// list overload can mark them.
        /// </summary>
        private void SetFramingMark(LeftProfileSegmentGroup<Classes.DataClasses.Plate.Segments.BottomProfileSegment> topProfileSegmentGroup, StudType studType)
        {
            try
            {
                if (topProfileSegmentGroup != null)
                {
                    SetFramingMark(topProfileSegmentGroup.Segments.Cast<ProfileSegment>().ToList(), studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For each side segment with a curve, the beams returned for the empty tag get a StudType
        /// derived from the segment's join type. The beams returned for BLOCKING_BEAM_TAG get
        /// BlockStud.
        /// </summary>
        private void SetFramingMark(List<EndFrameSegment> verticalSegments)
        {
            try
            {
                if (verticalSegments != null)
                {
                    foreach (var segment in verticalSegments)
                    {
                        if (segment != null &&
                            segment.ProfileCurve != null)
                        {
                            SetFramingMark(
                                segment.ProfileCurve.GetAllBeams(_doc, "", true),
                                StudTypeUtilities.GetStudType(segment.JoinType));
                            SetFramingMark(
                                segment.ProfileCurve.GetAllBeams(
                                    _doc, GLOBAL_PARAMETERS.BLOCKING_BEAM_TAG, true),
                                StudType.BlockStud);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Null groups inside the list are skipped, and each remaining group's segments are marked
        /// with the same studType.
        /// </summary>
        private void SetFramingMark(List<VerticalFrameSegmentGroup> verticalSegmentGroup, StudType studType)
        {
            try
            {
                if (verticalSegmentGroup != null)
                {

                    foreach (var groupSegment in verticalSegmentGroup)
                    {
                        if (groupSegment != null)
                        {
                            SetFramingMark(groupSegment, studType);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The module parameters are written outside the try, so a failure there reaches the
        /// caller's catch and no opening gets marked. Marking then happens per opening.
        /// </summary>
        public void SetFramingMark(List<FrameOpening> frameOpenings, TotalFrame frame)
        {
            OpeningsFmModuleWriter.SetFmModuleParameters(frameOpenings, _doc, 
                _framingHost.Fv.LeftToRight, frame, _markConf, _frameHostMark, _framingHost);
            try
            {
                foreach (var fOpening in frameOpenings)
                {
                    SetFramingMark(fOpening);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks each part of one opening with its own StudType. An exception raised directly here
        /// stops only this opening's remaining parts, and the caller's loop moves on to the next
        /// opening.
        /// </summary>
        private void SetFramingMark(FrameOpening fOpening)
        {
            try
            {
                if (fOpening != null)
                {
                    if (fOpening.KingStudsManager != null)
                    {
                        SetFramingMark(fOpening.KingStudsManager);
                    }

                    if (fOpening.OpeningHeader != null)
                    {
                        SetFramingMark(fOpening.OpeningHeader,StudType.HeaderStud);
                    }

                    if (fOpening.TopSupportHeader != null)
                    {
                        SetFramingMark(fOpening.TopSupportHeader, StudType.TopSupportHeaderStud);
                    }
                    if (fOpening.HeaderFrame != null)
                    {
                        // Each single header frame inside the composite header frame is marked as
                        // HeaderStud.
                        foreach (var headerFrame in fOpening.HeaderFrame.GetSingleHeaderFrames())
                        {
                            SetFramingMark(headerFrame,StudType.HeaderStud);
                        }
                    }

                    if (fOpening.SillFrame != null)
                    {
                        // The sill frame reuses GetSingleHeaderFrames, and its pieces are marked
                        // as SillStud.
                        foreach (var sillFrame in fOpening.SillFrame.GetSingleHeaderFrames())
                        {
                            SetFramingMark(sillFrame, StudType.SillStud);
                        }
                    }

                    // The sill is marked only when the opening reports that it has sills, not just
                    // when OpeningSill is non-null.
                    if (fOpening.HasSills())
                    {
                        SetFramingMark(fOpening.OpeningSill, StudType.SillStud);
                    }

                    if (fOpening.TrimmerStudsManager != null)
                    {
                        SetFramingMark(fOpening.TrimmerStudsManager.GetAllSegments(), StudType.TrimmerStud);
                    }

                    // Top trimmers are gated by HasTopTrimmers, while the bottom trimmer and
                    // cripple managers are gated only by a null check.
                    if (fOpening.HasTopTrimmers())
                    {
                        SetFramingMark(fOpening.TopTrimmerStudsManager, StudType.TopTrimmerStud);
                    }

                    if (fOpening.BottomTrimmerStudsManager != null)
                    {
                        SetFramingMark(fOpening.BottomTrimmerStudsManager, StudType.BottomTrimmerStud);
                    }

                    if (fOpening.BottomCrippleStudsManager != null)
                    {
                        SetFramingMark(fOpening.BottomCrippleStudsManager, StudType.BottomCripleStud);
                    }

                    if (fOpening.TopCrippleStudsManager != null)
                    {
                        SetFramingMark(fOpening.TopCrippleStudsManager, StudType.TopCrippleStud);
                    }

                    // HeaderFrame and SillFrame may be null; their cripple ridges are then skipped.
                    if (fOpening.HeaderFrame?.TopCripleRidges != null)
                    {
                        SetFramingMark(fOpening.HeaderFrame.TopCripleRidges, StudType.TopCrippleStud);
                    }

                    // Cripple ridges from the sill frame are marked as BottomCripleStud, while the
                    // header frame's are marked as TopCrippleStud.
                    if (fOpening.SillFrame?.TopCripleRidges != null)
                    {
                        SetFramingMark(fOpening.SillFrame.TopCripleRidges, StudType.BottomCripleStud);
                    }

                    #region Joined Opening
                    // For a joined opening, every extra king, trimmer and cripple manager and
                    // every shared pool segment is marked too. Each OtherTrimmerManagers entry
                    // contributes four trimmer sets (left, middle, right and rotated center).
                    if (fOpening.IsJoinedOpening())
                    {
                        SetFramingMark(fOpening.JoinedOpening.LeftKingManager);
                        SetFramingMark(fOpening.JoinedOpening.RightKingManager);

                        SetFramingMark(fOpening.JoinedOpening.LeftTrimmerManager.GetAllSegments(), StudType.TrimmerStud);
                        SetFramingMark(fOpening.JoinedOpening.RightTrimmerManager.GetAllSegments(), StudType.TrimmerStud);
                        fOpening.JoinedOpening.OtherTrimmerManagers.ForEach(x =>
                        {
                            SetFramingMark(x.Left.GetAllSegments(), StudType.TrimmerStud);
                            SetFramingMark(x.Middle.GetAllSegments(), StudType.TrimmerStud);
                            SetFramingMark(x.Right.GetAllSegments(), StudType.TrimmerStud);
                            SetFramingMark(x.RotatedCenter.GetAllSegments(), StudType.TrimmerStud);
                        });
                        fOpening.JoinedOpening.BottomTrimmerManagers.ForEach(
                            x =>
                            {
                                SetFramingMark(x, StudType.BottomTrimmerStud);
                            });
                        fOpening.JoinedOpening.BottomCrippleManagers.ForEach(x =>
                        {
                            SetFramingMark(x, StudType.BottomCripleStud);
                        });
                        fOpening.JoinedOpening.TopTrimmerManagers.ForEach(
                            x => SetFramingMark(
                                x, StudType.TopTrimmerStud));
                        fOpening.JoinedOpening.TopCrippleManagers.ForEach(x =>
                        {
                            SetFramingMark(x, StudType.TopCrippleStud);
                        });

                        // Shared pool segments are marked through their Sill or Header member. Top
                        // support pool headers get TopSupportHeaderStud.
                        fOpening.JoinedOpening.SillPool.SharedSegments.ForEach(
                            x => SetFramingMark(
                                x.Sill, StudType.SillStud));
                        fOpening.JoinedOpening.HeaderPool.SharedSegments.ForEach(
                            x => SetFramingMark(
                                x.Header, StudType.HeaderStud));
                        fOpening.JoinedOpening.TopSupportPool.SharedSegments.ForEach(
                            x => SetFramingMark(x.Header, StudType.TopSupportHeaderStud));

                    }
                    #endregion
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the header frame's Segments list. A null frame throws, and the catch leaves it
        /// unmarked.
        /// </summary>
        private void SetFramingMark(OpeningHeaderFrame openingHeaderFrame, StudType studType)
        {
            try
            {


                SetFramingMark(openingHeaderFrame.Segments, studType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Left and right king studs both get KingStud, so the mark does not distinguish the sides.
        /// </summary>
        private void SetFramingMark(KingStudManager kingStudManager)
        {
            try
            {
                if (kingStudManager != null)
                {

                    SetFramingMark(kingStudManager.LeftStuds, StudType.KingStud);
                    SetFramingMark(kingStudManager.RightStuds, StudType.KingStud);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the header's TopSegment is marked.
        /// </summary>
        private void SetFramingMark(OpeningHeader openingHeader, StudType studType)
        {
            try
            {
                if (openingHeader != null)
                {
                    SetFramingMark(openingHeader.TopSegment, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the sill's BottomSegment is marked.
        /// </summary>
        private void SetFramingMark(OpeningSill openingSill, StudType studType)
        {
            try
            {
                if (openingSill != null)
                {
                    SetFramingMark(openingSill.BottomSegment, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Both trimmer sides receive the same studType supplied by the caller.
        /// </summary>
        private void SetFramingMark(TrimmerStudManager trimmerStudManager, StudType studType)
        {
            try
            {
                if (trimmerStudManager != null)
                {
                    SetFramingMark(trimmerStudManager.LeftStuds, studType);
                    SetFramingMark(trimmerStudManager.RightStuds, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the manager's CrippleRidges list with the caller's studType.
        /// </summary>
        private void SetFramingMark(TopRidgeCrippleManager crippleRidgeManager, StudType studType)
        {
            try
            {
                if (crippleRidgeManager != null)
                {
                    SetFramingMark(crippleRidgeManager.CrippleRidges, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks every beam of the bottom opening segment. A null segment is skipped.
        /// </summary>
        private void SetFramingMark(BottomFrameOpeningSegment bottomFrameOpeningSegment,StudType studType)
        {
            try
            {
                if (bottomFrameOpeningSegment != null)
                {
                    SetFramingMark(
                        bottomFrameOpeningSegment.GetAllBeams(_doc), studType);

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Same as the bottom segment overload, for the top opening segment.
        /// </summary>
        private void SetFramingMark(TopFrameOpeningSegment topFrameOpeningSegment,StudType studType)
        {
            try
            {
                if (topFrameOpeningSegment != null)
                {
                    SetFramingMark(topFrameOpeningSegment.GetAllBeams(_doc), studType);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// A null group is skipped, otherwise its Segments list is marked.
        /// </summary>
        private void SetFramingMark(VerticalFrameSegmentGroup vsg,StudType studType)
        {
            try
            {
                if (vsg != null)
                {
                    SetFramingMark(vsg.Segments, studType);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// If one segment throws, the catch ends the loop, and the later segments in the list stay
        /// unmarked.
        /// </summary>
        private void SetFramingMark(List<VerticalFrameSegment> verticalSegments,StudType studType)
        {
            try
            {
                if (verticalSegments != null)
                {
                    foreach (var segment in verticalSegments)
                    {
                        SetFramingMark(segment, studType);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each segment's beams are marked in three passes. Those returned for the empty tag get
        /// studType, those for BLOCKING_BEAM_TAG get BlockStud, and those for NOGGING_BEAM_TAG get
        /// NoggingStud. There is no try here, so exceptions reach the caller.
        /// </summary>
        private void SetFramingMark(VerticalFrameSegment segment, StudType studType)
        {
            if (segment?.ProfileCurve != null)
            {
                SetFramingMark(segment.ProfileCurve.GetAllBeams(_doc, "", true),
                        studType);
                SetFramingMark(
                    segment.ProfileCurve.GetAllBeams(
                        _doc, GLOBAL_PARAMETERS.BLOCKING_BEAM_TAG, true),
                    StudType.BlockStud);
                SetFramingMark(
                    segment.ProfileCurve.GetAllBeams(
                        _doc, GLOBAL_PARAMETERS.NOGGING_BEAM_TAG, true),
                    StudType.NoggingStud);
            }
        }
        /// <summary>
        /// Null segments are skipped, and each remaining segment's beams are marked with studType.
        /// </summary>
        private void SetFramingMark(List<ProfileSegment> segments, StudType studType)
        {
            try
            {
                if (segments != null)
                {
                    foreach (var segment in segments)
                    {
                        if (segment != null)
                        {
                            SetFramingMark(segment.GetAllBeams(_doc),
                                studType);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets any provider of beams be marked with one StudType by fetching all of its beams from
        /// the document.
        /// </summary>
        public void SetFramingMark<T>(IBeamProvider<T> beamProvider, StudType studType)
            where T : Element
        {
            try
            {
                SetFramingMark(beamProvider.GetAllBeams(_doc), studType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The mark parameters are looked up once per list and shared by every element. An element
        /// that throws outside the inner catches stops the rest of the list.
        /// </summary>
        public void SetFramingMark<T>(List<T> elements, StudType studType)
            where T : Element
        {
            try
            {
                StudMarkParameters studMark = _markConf.GetMarkParameters(studType);
                foreach (var e in elements)
                {
                    var el = (Element)e;
                    SetFramingMark(el, studMark);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Looks up the parameters for a single element and delegates to the host-mark overload.
        /// </summary>
        public void SetFramingMark(Element element, StudType studType)
        {
            try
            {
                StudMarkParameters studMark = _markConf.GetMarkParameters(studType);
                SetFramingMark(element, studMark);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills in the marker's own host mark as wallMark.
        /// </summary>
        private void SetFramingMark(Element el, StudMarkParameters markParameters)
        {
            SetFramingMark(el, markParameters, _frameHostMark);
        }

        /// <summary>
        /// Chosen only when the static type is Part, because C# overload resolution uses the
        /// declared type. A Part passed as Element goes through the frame-element path instead. Cut
        /// length and volume here come from the part's computed DPART values.
        /// </summary>
        public void SetFramingMark(Part part, StudMarkParameters markParameters, string wallMark)
        {
            try
            {
                SetElementMarkParameters(part, markParameters, wallMark);

                var cutLen = part.GetParameterValueAsDoubleNotNullable(BuiltInParameter.DPART_LENGTH_COMPUTED);
                part.SetParameterValue("Framing Member Cut Length", cutLen);
                part.SetParameterValue("Framing Member Volume",
                    part.GetParameterValueAsDoubleNotNullable(BuiltInParameter.DPART_VOLUME_COMPUTED));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cut length comes from STRUCTURAL_FRAME_CUT_LENGTH. Volume is written only for family
        /// instances, and other elements keep their existing volume.
        /// </summary>
        public static void SetSortMarkCutAndVolumeForFrameElement(Element el)
        {
            var cutLen = el.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);
            el.SetParameterValue("Framing Member Cut Length", cutLen);
            if (el is FamilyInstance)
            {
                SetVolume(el as FamilyInstance);
            }
        }

        /// <summary>
        /// Adds the element's own volume to the recursive total of its sub-components. Example: a
        /// stud of 2 with sub-components of 1 and 0.5 gets 3.5, and the sub-components get 1 and
        /// 0.5.
        /// </summary>
        private static void SetVolume(FamilyInstance el)
        {
            try
            {
                double volume = 0;
                if (el != null)
                {
                    volume = el.GetVolume();
                    var studSubComponents = el.GetSubComponentsAsElementSet();
                    if (studSubComponents != null && studSubComponents.Size > 0)
                    {
                        volume += CalculateStudVolumeSubComponents(studSubComponents);
                    }

                    el.SetParameterValue("Framing Member Volume", volume);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sums the volume of each sub-component and, recursively, of its own sub-components. Each
        /// sub-component receives its own volume, including its nested sub-components. With three
        /// siblings of 1, 2 and 3 and no nesting, they are written 1, 2 and 3,
        /// and the method returns 6.
        /// </summary>
        public static double CalculateStudVolumeSubComponents(ElementSet subComponents)
        {
            double volume = 0;
            if (subComponents != null)
            {
                // The foreach casts each member to FamilyInstance, so every member of the set must
                // be one, or the cast throws.
                foreach (FamilyInstance subComp in subComponents)
                {
                    double dSubVol = subComp.GetVolume();


                    ElementSet studSubComponents = subComp.GetSubComponentsAsElementSet();
                    if (studSubComponents != null && studSubComponents.Size > 0)
                    {
                        dSubVol += CalculateStudVolumeSubComponents(studSubComponents);
                    }

                    // The value written here is this sub-component's own volume, including its
                    // nested sub-components.
                    subComp.SetParameterValue("Framing Member Volume", dSubVol);
                    volume += dSubVol;

                }
            }

            return volume;
        }
        /// <summary>
        /// SetElementMarkParameters absorbs its own errors, so cut length and volume are still
        /// written even when some mark parameters failed.
        /// </summary>
        private void SetFramingMark(Element el, StudMarkParameters markParameters, string wallMark)
        {
            try
            {
                SetElementMarkParameters(el, markParameters, wallMark);

                SetSortMarkCutAndVolumeForFrameElement(el);
            }
            catch
            {
            }
        }
    }
}
