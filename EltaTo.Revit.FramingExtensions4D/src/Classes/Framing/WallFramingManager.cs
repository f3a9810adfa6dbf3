/*
 * Builds and keeps up a timber frame on one compound-structure layer of a wall, floor or roof host
 * by running many updaters in a fixed order. The constructor loads, reuses or creates the
 * serialized TotalFrame, then sets up the framing symbols and the temporary frame. FrameWall
 * derives the host profile models and openings, which are cached lazily in private fields and
 * reset together when the profile changes. It then builds plates, sides, openings, T-joins,
 * ridges, studs, noggings, mitres, details, cuts and marks, and persists the frame; most stages
 * poll the progress bar's cancel flag and return true to stop. The static helpers shorten plates
 * to side studs or triangle ends, close offset profile curves at their intersections, and decide
 * when the host profile must be recalculated.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.Geometry.DataClasses;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.Extentions.InsertElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud.Service;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Allign;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.FramingClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Utilities;
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
	/// <summary>
	///    This class builds a wooden frame on the walls and floors.
	/// </summary>
	public class WallFramingManager : FramingManager.FramingManagerBase
	{
		/// <summary>
		/// Lazy cache behind FrameHostProfileCurveModel. Null means the next get rebuilds it, and
		/// the openings analyzer sets it to null when the profile size changes during opening
		/// analysis.
		/// </summary>
		private ProfileCurveModel _frameHostProfileCurveModel;
		/// <summary>
		/// Lazy cache behind FrameHostWithOpeningsProfileCurveModel, built from the profile that
		/// still contains the openings; it is reset in the same places as the plain profile model.
		/// </summary>
		private ProfileCurveModel _frameHostWithOpeningsProfileCurveModel;
		/// <summary>
		/// Lazy cache for the needed top model. FrameWall sets it to null when ridges are
		/// configured, so the next access rebuilds it from the updated profile and center point.
		/// </summary>
		private TopProfileModel _neededTopProfileModel;
		/// <summary>
		/// Lazy cache for the needed bottom model, reset together with the top model whenever the
		/// profile size or the ridge settings require it.
		/// </summary>
		private BottomProfileModel _neededBottomProfileModel;
		/// <summary>
		/// Filled once by the FrameHostOpenings getter (search, size-limit filtering, identity
		/// persistence) and reused for the rest of this manager's life unless the internal setter
		/// replaces it.
		/// </summary>
		private List<FrameOpening> _frameHostOpenings;
		/// <summary>
		/// Lazily built from FrameHost.ParentHost on first access; every later reader shares this
		/// one instance unless the setter replaces it.
		/// </summary>
		private FrameVectors _framesVectors;
		/// <summary>
		/// Core start/end information of a wall host, computed on first access only when the direct
		/// host is a Wall; for any other host it stays null.
		/// </summary>
		private CoreConnectionInfo _wallConnectionInfo;
		/// <summary>
		/// Same as the core connection field but computed with the variant flag passed as true; it
		/// is also only filled for Wall hosts.
		/// </summary>
		private CoreConnectionInfo _wallConnectionInfoValidForLenthenAnalytical;
		/// <summary>
		/// Cached top-center point; once set, the getter returns it without recalculating, so small
		/// floating-point drift cannot move it during one framing run.
		/// </summary>
		private XYZ _profileTopCenterPoint;
		/// <summary>
		/// The single FramingUpdater built by GetFramingUpdater.
		/// HasGapsInLayerAndGapHasExtendTopBottomPlateSettings reads its T-join split list, so that
		/// check only gives a real answer after the updater exists.
		/// </summary>
		private FramingUpdater _reUpdater;
		/// <summary>
		/// Cache for GetFramePolygon, computed from the shared updater on first request.
		/// </summary>
		private FramePolygon _framePolygon;
		/// <summary>
		/// Lazily created curtain-wall calculator; FrameWall touches the property early so it
		/// exists before plates are built.
		/// </summary>
		private CurtainWallProfileCurveModelCalculator _curtainWallModel;
		/// <summary>
		/// This field is needed because host can profile can profile cut if it has offsets and difs offsets
		/// though this pure rotated model by Rotate by slope property contains aactual profile without offsets handling so top/bottom plates can be extended
		///  to actul profile to support stud logic. 
		/// </summary>
		private ProfileCurveModel _modifiedByRotateBySlopeButNotByOffsets;
		/// <summary>
		/// Static, so shared by every manager in the process. When true, FrameHostProfileCurveModel
		/// also runs FixHackProfileCurveModel for frames that follow the current layer profile;
		/// when false those frames keep the model unchanged apart from the slope info.
		/// </summary>
		public static bool AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile = true;
		/// <summary>
		/// Protection zones handed to the ridge delete-and-reconnect step in FrameWall, so that
		/// step sees the same instance this manager exposes.
		/// </summary>
		public ProtectionZones ProtectionBounds = new ProtectionZones();
		/// <summary>
		/// Runs only for curtain-wall hosts. It collects the additional-element boxes plus the
		/// T-join gap boxes and lets the updater rebuild the additional elements around them.
		/// Noggings are rebuilt only when at least one vertical is not a stud. Any exception is
		/// caught and ignored, so the framing run continues without these elements.
		/// </summary>
		internal void AddCurtainWallsShortStudsAsSupportStuds(List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater)
		{
			// Doing so because there are o shorth boxes in TjoinBoxes and thus there is no shorth studs.
			// Postions are built anyway using new mechanizm of determining short studs.

			try
			{
				// For any other host type nothing happens, because all further work sits inside
				// this branch.
				if (CurtainWallAnalyzer.IsCurtainWall(FrameHost))
				{
					// Both flags are false and the additional-element flag is true, so only
					// additional-element boxes are returned here, not frame-opening boxes.
					List<OrientedXYZBox> openingBoxes =
						 OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document,
																															 calculateRealBoxWidth: false, calculateFrameOpeningBoxes: false, calculateAdditionalElementsBoxes: true);

					// Gap boxes from T-joins are added so additional elements treat gaps in the
					// layer like openings.
					openingBoxes.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
					// Element-based boxes come from the shared updater and go with the oriented
					// boxes into the additional-element update.
					List<OrientedBoundingBoxFromElements> externalElementBoxes =
						 reUpdater
							.GetOpeningBoxesFromElements(false);

					// Additional elements are rebuilt against the combined boxes before any
					// nogging refresh, so the noggings can connect to them.
					reUpdater.UpdateAdditionalElements(Frame, this, openingBoxes, externalElementBoxes);

					// The nogging update uses the first nogging manager (null if there is none)
					// and empty opening, T-join and element box lists, so noggings are laid out
					// only against the existing studs and verticals.
					if (CurtainWallModel.IsAtLeastOneVerticalNotStud)
					{
						new UpdateNoggingsProcessManager(reUpdater).UpdateNoggings(Frame.NoggingManagers.Managers.FirstOrDefault(),
							Frame, this, new List<OrientedXYZBox>(), new List<OrientedXYZBox>(), false,
							FramingSymbols.VerticalStudSymbol.Symbol, new List<OrientedBoundingBoxFromElements>(), null);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Returns true only when detail creation is enabled, a detail configuration exists for the
		/// frame's initial configuration name, and UpdateDetails(true) reports true; FrameWall
		/// treats that true as "stop framing". When disabled, missing, or on any exception the
		/// result is false.
		/// </summary>
		private bool CreateDetails(FramingUpdater updater)
		{
			try
			{
				// A global switch; when it is off no details are touched at all, including
				// existing ones.
				if (GLOBAL_SETTINGS.AddDetailsWithFrameCommand)
				{
					FrameDetailsConfiguration
						 config = FrameDetailsConfigurationRepository.GetRepository().GetConfiguration(Frame.CommonWallFrameInfo.InitialConfigurationName);

					if (config != null)
					{
						FrameDetailsConfigurationUtils.IsAllTypesValid(config, GLOBAL_SETTINGS.GlobalDetailsStatic);
						// The configuration is assigned to the frame first, because the update
						// that follows reads the details configuration from the frame.
						AddDetailsInFrame.AssignDetailsConfiguration(Frame, config);
						// Existing details are removed before regeneration so the update starts
						// from an empty set and does not add a second copy.
						FramingUpdater.DeleteAllDetails(Frame, FrameHost.Document);
						if (updater.UpdateDetails(true))
						{
							return true;
						}
					}
				}
			}
			catch
			{
			}

			return false;
		}
		/// <summary>
		/// This method creates parts of the frame host if needed.
		/// </summary>
		private void CreateParts()
		{
			try
			{
				if (GLOBAL_SETTINGS.CreatePartsWithFrameCommand)
				{
					// A non-null part maker means parts already exist for this host, so creating
					// them again is skipped.
					if (PartUtils.GetAssociatedPartMaker(FrameHost.Document, FrameHost.ParentHost.Id) == null)
					{
						PartUtils.CreateParts(FrameHost.Document, new List<ElementId>() { FrameHost.ParentHost.Id });

						if (GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand)
						{
							// The document is regenerated so the newly created parts exist before
							// HideParts looks for them.
							DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);

							PartResetManager.HideParts(FrameHost);
						}
					}
					else
					{
						if (GLOBAL_SETTINGS.ExcludePartWithFrameWallCommand)
						{
							PartResetManager.HideParts(FrameHost);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Get frame manager used for curerntal frame updat. NEVER creat new Framemanager by constructor.
		///  ALLWAYS use this method. 
		/// </summary>
		/// <param name="frameHost"></param>
		/// <param name="frame"></param>
		/// <returns></returns>
		public static WallFramingManager GetFrameManager(FramingHost frameHost, TotalFrame frame)
		{
			// Always passes the frame as the external frame, so the constructor reuses it instead
			// of loading from the host or creating a new one; the frame's main layer and stored
			// defaults are used.
			return new WallFramingManager(frameHost, frame.LayerInfo.MainLayer, frame.DefaultFrameInfo, frame);
		}
		/// <summary>
		/// Get frame manager used for curerntal frame updat. NEVER creat new Framemanager by constructor.
		///  ALLWAYS use this method. 
		/// </summary>
		/// <param name="frame"></param>
		/// <param name="doc"></param>
		/// <returns></returns>
		public static WallFramingManager GetFrameManager(TotalFrame frame, Autodesk.Revit.DB.Document doc)
		{
			// Resolves the host from the frame's stored host information in the given document,
			// then delegates to the other overload.
			return GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame);
		}
		/// <summary>
		/// This is the main contructor needed to start the framing. After you crated Class you MUST ALLWAYS call Frame operation otherwise all creationnal
		/// concepts will be unitialized.
		/// 
		/// </summary>
		/// <param name="frameHost"></param>
		/// <param name="layer"></param>
		/// <param name="defaultSettings"></param>
		/// <param name="totalWallFrameExternal">If null new Frame will be created.If value defined will be used to construct class. Use this value if you need to pass updated frame without
		/// deserialization</param>
		public WallFramingManager(FramingHost frameHost, CompoundStructureLayerInfo layer, DefaultFrameInfo defaultSettings = null, TotalFrame totalWallFrameExternal = null) : base(frameHost, layer)
		{
			// The frame is chosen in three ways: a supplied frame is used as it is; otherwise one
			// is read from the host layer; if none is stored, a new frame is built from defaults.
			// In each case the symbols and temporary frame are then set up.
			if (totalWallFrameExternal != null)
			{
				Frame = totalWallFrameExternal;
			}
			else
			{
				// A null result means no frame has been stored on this host layer yet, which leads
				// to the new-frame branch.
				Frame = TotalFrameUtils.GetTotalFrameFromElement(frameHost, layer);
				if (Frame == null)
				{
					// The new frame starts with only the host's unique id; layer info and defaults
					// are filled in by the next steps.
					Frame = new TotalFrame()
					{
						CommonWallFrameInfo = new CommonFrameInfo()
						{
							WallUID = frameHost.UniqueId
						}
					};
					if (defaultSettings == null)
					{
						// When no defaults are given, the currently selected default configuration
						// supplies them.
						defaultSettings = DefaultConfigurationName.GetCurrentConfig();
					}

					Frame.LayerInfo = new HostObjectLayerForConfig(frameHost.Document, layer);
					// Defaults are applied with all three flags on for a new frame; the branch for
					// a stored frame passes false for the first two so that values the user set
					// are not reloaded.
					Frame.SetDefault(defaultSettings, true, true, true);
					TotalFrameUtils.RefreshInfo(Frame, frameHost, null); // User can always aply changes
				}
				else
				{
					Frame.SetDefault(Frame.GetDefaultFrameInfo(), false, false, true); // We are using updated configuired by user. Because this not new insertion
																																						 // So settings should not be reloaded we ust update changes.
				}
			}

			// Symbols are created before the cancellation check, so they exist even when the
			// constructor exits early.
			FramingSymbols = new FrameSymbols(this);
			// If the user cancelled, the constructor returns before TmpFrame and the directions
			// are set up.
			if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
			{
				return;
			}
			// The temporary frame is told whether any corner ridges are configured, taken from the
			// frame's current defaults.
			TmpFrame = new FrameInfo(Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyCornerRidges());

			// The DLR flag has to be on the temporary frame before any top profile model is
			// calculated from it.
			TmpFrame.DisableDLRCalculation = TopProfileModelCalculator.IsDlrCalculationDisabled(Frame);
			XYZ leftDir;
			XYZ rightDir;
			// Fills the temporary frame's left, right and center values that the profile model
			// calculators read.
			Init(out leftDir, out rightDir);
		}

		/// <summary>
		/// Initializes left and right directions and the center of the temporary frame.
		/// </summary>
		/// <param name="leftDir"></param>
		/// <param name="rightDir"></param>
		public void Init(out XYZ leftDir, out XYZ rightDir)
		{
			// leftDir holds the LeftToRight vector and rightDir its reverse; for example, a
			// LeftToRight of (1,0,0) gives rightDir (-1,0,0).
			leftDir = FramesVectors.LeftToRight;
			rightDir = leftDir.Negate();
			TmpFrame.Left = leftDir;
			TmpFrame.Right = rightDir;
			// Reading ProfileTopCenterPoint computes and caches the center on first use, which
			// needs the frame vectors and profile model.
			TmpFrame.Center = ProfileTopCenterPoint;
		}

		/// <summary>
		/// Builds the whole frame on the frame host. Returns true if framing was stopped.
		/// </summary>
		/// <returns></returns>
		public bool FrameWall()
		{
			// Returns true when framing stopped early, either because the user cancelled or
			// because a step reported stop; it returns false after a full run, or the result of
			// the automatic plate splitter when that is enabled. Exceptions are rethrown. The
			// steps depend on one another's side effects, so their order matters.
			try
			{
				// Opening configurations are synchronised first, because the opening list read
				// next takes its settings from them.
				BeforeFrameStarted();
				// The first read of FrameHostOpenings runs the opening search and may reset the
				// profile caches; the result is copied into the frame's opening list.
				Frame.FrameOpenings = FrameHostOpenings.ToList();
				FramingConfigurationsEvents.OnFramingOperationOpeningsPrepared(Frame, FrameHost, Frame.DefaultFrameInfo as FrameConfigurationInfo);
				// Joined openings are recalculated before each opening's info is refreshed against
				// the host profile.
				FrameOpeningUtils.RecalculateJoinedOpenings(Frame.FrameOpenings, Frame, FrameHost, DatumPlane, true);
				foreach (FrameOpening opening in Frame.FrameOpenings)
				{
					opening.UpdateInfo(FrameHost.Document, Frame, FrameHostProfile, opening.OpeningInfo.ProfileOfOpening, true);
				}
				// Opening configs that act as studs are refreshed on the frame after the opening
				// data is final.
				OpeningConfigAsStudHelper.OnFrameDeserialized(Frame);
				// Reading the property forces the curtain-wall calculator to be created now,
				// before the top and bottom profile models and plates are built.
				_ = CurtainWallModel;
				// This first read of NeededTopProfileModel builds it from the fixed profile model
				// and TmpFrame.Center.
				Frame.TopProfileNodes = NeededTopProfileModel.ProfileNodes;
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// The needed models' segment groups are copied onto the frame, so later plate and
				// stud steps read them from the frame.
				Frame.TopLeftProfileSegmentGroup = NeededTopProfileModel.LeftSegmentGroup;
				Frame.TopRightProfileSegmentGroup = NeededTopProfileModel.RightSegmentGroup;
				Frame.BottomLeftProfileSegmentGroup = NeededBottomProfileModel.LeftSegmentGroup;
				Frame.BottomRightProfileSegmentGroup = NeededBottomProfileModel.RightSegmentGroup;
				// The bottom pad and top cover get their own model instances from the same
				// getters, so changes to the pad or cover groups do not change the main plate
				// models.
				BottomProfileModel bottomPadModel = GetNeededBottomProfileModel(true);
				Frame.BottomPad.LeftSegmentGroup = bottomPadModel.LeftSegmentGroup;
				Frame.BottomPad.RightSegmentGroup = bottomPadModel.RightSegmentGroup;
				// The top cover model is requested with the side width of the top profile side
				// data.
				TopProfileModel topCoverModel = GetNeededTopProfileModel(true, TmpProfileSideDataUtils.GetProfileSideData(Frame, true).SideWidth);
				Frame.TopCover.LeftSegmentGroup = topCoverModel.LeftSegmentGroup;
				Frame.TopCover.RightSegmentGroup = topCoverModel.RightSegmentGroup;
				Frame.BottomProfileNodes = NeededBottomProfileModel.ProfileNodes;
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// The temporary frame center is stored in serializable form on the frame's common
				// info.
				Frame.CommonWallFrameInfo.TopProfileCenterPoint = new EltaTo.Revit.Extentions.Serialization.XYZ(TmpFrame.Center);
				// The updater is created once here and reused; its opening boxes are computed at
				// this point.
				FramingUpdater updater = GetFramingUpdater();
				// Nogging managers are set up before side segments and plates, so later nogging
				// creation finds them.
				NoggingsManagerUtils.InitAllNoggingsManagers(FrameHost, Frame, Frame.GetDefaultFrameInfo(), FrameHost.Document, false);
				// Side segments are cleared and then rebuilt by the updater from the current frame
				// state.
				Frame.SideSegments = new List<EndFrameSegment>();
				updater.UpdateSideSegments(Frame, this, true, false);
				// Sides that touch a side cut-out opening are cleared after the side segments are
				// rebuilt, so the cut-out takes their place.
				SideCutOutOpeningManager.NullifySidesIfHasSideCutOutOpening(this);
				// The top center is recomputed now that side segments exist; the setter projects
				// it onto the datum plane unless the point is locked.
				ProfileTopCenterPoint = GetProfileTopCenterPoint();
				FrameAllignUtils.AlignWithMainFrame(this, updater);
				// With ridges, both needed-model caches are cleared so their next read rebuilds
				// them from the profile and center after alignment.
				if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
				{
					_neededTopProfileModel = null;
					_neededBottomProfileModel = null;
				}
				AllignFramingByBasePointIfNeeded();
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// T-join splits and the frame's recorded plate splits must be known before the plate
				// updaters are created, because each updater receives the split lists at construction.
				updater.PrepareSplitInfo(WallConnectionInfo);
				// The top plate and top cover updaters differ only in the last flag, and both get
				// the T-join and plate split lists prepared just above.
				TopProfileUpdater topUpdater = TopProfileUpdaterFactory.Create(this, updater.OpeningBoxes, updater._neededTJoinSplits, updater._neededTopBottomPlateSplits, updater.SetFlangeForTop, false);
				TopProfileUpdater topCoverUpdater = TopProfileUpdaterFactory.Create(this, updater.OpeningBoxes, updater._neededTJoinSplits, updater._neededTopBottomPlateSplits, updater.SetFlangeForTop, true);
				// Plates are updated from the frame's current top plate model toward the needed
				// model; the cover update below passes false in the fifth position instead of
				// true.
				topUpdater.Update(Frame.GetCurrentTopPlatesProfileModel(), NeededTopProfileModel, true, true, true, true, true);
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				topCoverUpdater.Update(Frame.GetCurrentTopCoverProfileModel(), topCoverModel, true, true, true, false, true);
				// Bottom plates and bottom pad are built the same way as the top ones, with the
				// frame also passed to the factory.
				BottomProfileUpdater bottomUpdater = BottomProfileUpdaterFactory.Create(Frame, this, updater.OpeningBoxes, updater._neededTJoinSplits, updater._neededTopBottomPlateSplits, updater.SetFlangeForTop, false);
				BottomProfileUpdater bottomPadUpdater = BottomProfileUpdaterFactory.Create(Frame, this, updater.OpeningBoxes, updater._neededTJoinSplits, updater._neededTopBottomPlateSplits, updater.SetFlangeForTop, true);
				bottomUpdater.UpdateBottomSegments(Frame.GetCurrentBottomPlatesBottomProfileModel(), NeededBottomProfileModel, true, true, true, true, true);
				bottomPadUpdater.UpdateBottomSegments(Frame.GetCurrentBottomPadProfileModel(), bottomPadModel, true, true, true, false, true);
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// V-join parameters are set once the plates exist and again after the plate re-run
				// later on.
				updater.UpdateVJoinParameters(Frame);
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// First opening pass, with the last argument true; a true result means stop, and
				// FrameWall returns it.
				if (OpeningUpdater.UpdateOpenings(FrameHost, FrameHost.Document, Frame.FrameOpenings, FramingSymbols.VerticalStudSymbol.Symbol, FrameHostLevel, Frame, updater, FrameHostProfile, updater._frameManager, true))
				{
					return true;
				}
				// The right-side spacing value is recalculated from the side segments and
				// first-stud data after the openings are placed.
				Frame.RecalculateDGR1(FrameHost.Document, Frame.SideSegments, FrameHostProfile, Frame, GetFirstStudData(FrameHost.Document));
				// Opening boxes with real widths are taken after the openings are built, so they
				// reflect the placed elements.
				List<OrientedXYZBox> openingBoxes = GetOpeningBoxes(true);
				List<OrientedXYZBox> openingAndWallEndBoxes = new List<OrientedXYZBox>();
				FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(this);
				AllignFramingByBasePointIfNeeded();
				// The sides are updated again after openings and alignment, then both plate
				// updaters shorten the plates to the new sides.
				updater.ReUpdateSides(Frame, this);
				topUpdater.ShorthenToSide(NeededTopProfileModel);
				bottomUpdater.ShorthenToSide(NeededBottomProfileModel);
				openingAndWallEndBoxes.AddRange(openingBoxes);
				// Wall end boxes apply only to wall hosts; if building them throws, only the
				// opening boxes are kept.
				if (FrameHost.ParentHost is Wall)
				{
					try
					{
						List<OrientedXYZBox> wallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(FrameHost.Document, FrameHost.ParentHost as Wall, Frame.SideSegments, Frame, FrameHostProfile);
						openingAndWallEndBoxes.AddRange(wallEndBoxes);
					}
					catch
					{
					}
				}
				// allBoxes collects in order: openings and wall ends, then T-join boxes, then
				// ridge boxes. The ridge step therefore sees every box except the ridge boxes.
				List<OrientedXYZBox> allBoxes = new List<OrientedXYZBox>();
				allBoxes.AddRange(openingAndWallEndBoxes);
				List<OrientedXYZBox> tJoinBoxes = new List<OrientedXYZBox>();
				// CreateTJoins fills tJoinBoxes through ref; a true result stops framing.
				if (new TJoinCreator(this).CreateTJoins(allBoxes, updater, ref tJoinBoxes))
				{
					return true;
				}
				allBoxes.AddRange(tJoinBoxes);
				if (Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
				{
					// The ridge manager is shared with the updater so the profile-node update can
					// use it before the plates are reconnected.
					_deletedRidgeManager = new DeleteRidgeReconnectPlates(FrameHost.Document, Frame.CommonWallFrameInfo.FrameV, allBoxes, ProtectionBounds);
					new RidgeStudUpdater(this, allBoxes, _deletedRidgeManager).AutoCreateRidgeStuds(FrameHostProfile.Profile);
					updater.DeletedRidgeManager = _deletedRidgeManager;
					updater.UpateProfileNodes(Frame);
					_deletedRidgeManager.Reconnect(FrameHost.Document);
				}
				// Ridge boxes are built from the top profile nodes, which may have just been
				// changed by the ridge step.
				List<OrientedXYZBox> ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(FrameHost.Document, Frame.TopProfileNodes, Frame.CommonWallFrameInfo.FrameV.LeftToRight, FramesVectors.Normal, FrameHost);
				allBoxes.AddRange(ridgeBoxes);
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// Stud boxes use only the T-join gap boxes. Middle studs are created first and
				// their boxes added, so regular studs avoid them.
				FrameBoxes studBoxes = FrameBoxes.GetBoxesForStudCreationBoxes(this, tJoinBoxes.FindAll(x => x.IsGap));
				new MiddleStudUpdater(this, studBoxes).CreateUpdate();
				studBoxes.AddMiddleStudBoxes(this);
				// A true result from the stud creator stops framing.
				if (StudCreatorFactory.Create(this, studBoxes).CreateStuds())
				{
					return true;
				}
				// The document is regenerated so the new studs' geometry is current before the
				// T-joins that cross them are updated again.
				DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
				updater.ReUpdateIntersectedTJoins();
				// The result decides whether openings, studs and header/sill are rebuilt in the
				// block below.
				bool openingRequiresExtension = new ExtendOpeningUtils(Frame, FrameHostProfile.ProfilePlane, Frame.FrameOpenings, FrameHost, updater).AtLeastOneOpeningRequiresExtension();
				// A second opening pass runs when cripples must align with the nearest left stud
				// or an opening needs extension; its last argument is false.
				if (Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud || openingRequiresExtension)
				{
					if (OpeningUpdater.UpdateOpenings(FrameHost, FrameHost.Document, Frame.FrameOpenings, FramingSymbols.VerticalStudSymbol.Symbol, FrameHostLevel, Frame, updater, FrameHostProfile, updater._frameManager, false))
					{
						return true;
					}
					if (openingRequiresExtension)
					{
						// After extension, the stud boxes are rebuilt from scratch and the studs
						// updated rather than created. Then the header/sill are extended, the
						// protection bounds refreshed and the side segments rebuilt.
						studBoxes = FrameBoxes.GetBoxesForStudCreationBoxes(this, tJoinBoxes.FindAll(x => x.IsGap));
						studBoxes.AddMiddleStudBoxes(this);
						StudUpdaterFactory.Create(this, studBoxes).UpdateStuds();
						new ExtendOpeningUtils(Frame, DatumPlane, Frame.FrameOpenings, FrameHost, updater).ExtendHeaderSillIfNeeded(true);
						FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(this);
						updater.UpdateSideSegments(Frame, this, true, false);
					}
				}
				// Noggings are created after the studs and openings are final; a true result stops
				// framing.
				if (new CreateUpdateNoggingsProcessManagerMixup().CreateNoggings(this, tJoinBoxes, updater, openingBoxes))
				{
					return true;
				}
				// Plates and nogging ends are mitred after all horizontals exist.
				MiterUtils.MiterTopBottomBeams(Frame, FrameHost.Document);
				MiterUtils.MiterNoggingEnds(Frame, FrameHost.Document);
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				OpeningUpdaterSupportNoggingsOnTop supportNoggingsUpdater = new OpeningUpdaterSupportNoggingsOnTop(Frame, FrameHost, this);
				// Top cripples are updated where support noggings sit above an opening, so this
				// needs the noggings created above.
				supportNoggingsUpdater.UpdateTopCripplesIfHasSupportNoggingsAbove(Frame.FrameOpenings);
				// Frame-end split settings are applied and the resulting splits returned. Plates
				// are rebuilt if any splits, lengthened gaps or side-cut connections exist; the
				// split lists are replaced only when splits were returned.
				List<SegmentSplitInfo> frameEndSplits = new EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds.PlateSplitFromFrameEnds(updater._frameManager).ApplyFrameEndsSplitSettings();
				if (frameEndSplits.Any() || HasGapsInLayerAndGapHasExtendTopBottomPlateSettings() || PlatesHasSideCutOpeningConnection())
				{
					if (frameEndSplits.Any())
					{
						topUpdater._neededTopBottomPlateSplits = frameEndSplits;
						bottomUpdater._neededTopBottomPlateSplits = frameEndSplits;
					}
					topUpdater.Update(Frame.GetCurrentTopPlatesProfileModel(), NeededTopProfileModel, true, true, true, true, true);
					bottomUpdater.UpdateBottomSegments(Frame.GetCurrentBottomPlatesBottomProfileModel(), NeededBottomProfileModel, true, true, true, true, true);
				}
				updater.UpdateVJoinParameters(Frame);
				// T-joins are corrected and extended against openings and wall ends only, not
				// against ridge boxes.
				new TJoinFrameExtensions(this).FixTJoinsAndExtendIfNeeded(updater, openingAndWallEndBoxes);
				FrameIntersector intersector = new FrameIntersector(Frame, FrameHost.Document);
				// Start/end data of intersecting elements is recalculated only when the frame has
				// openings or ridges.
				if (Frame.HasFrameOpenings() || Frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
				{
					intersector.RecalculateStartEndData(false);
				}
				// The post-processing below (numbering, section rotation, curtain-wall support
				// studs, triangle plates, slope, placement flags, formulas, widths, directions)
				// runs in this order. The document is regenerated around the formula step.
				new VerticalElementNumbering().SortVerticalElements(Frame, FrameHost.Document);
				BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(Frame, FrameHost.Document, false, "");
				AddCurtainWallsShortStudsAsSupportStuds(tJoinBoxes, updater);
				new TopBottomTriangleManager(this).FixTopBottomPlatesPositionsForTriangle();
				SlopeAngleCalculator.SetSlopeWithGround(this, FrameHost.Document);
				new NulifyBuildInPlaceParameters(Frame, FrameHost.Document).SetBuildInPlaceToFalse();
				DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
				BeamAutoParameterFiller.AutoCalculateFormulas(Frame, FrameHost.Document);
				DocumentRefreshUtils.RegenerateDocument(FrameHost.Document);
				SetCurrentlayerWidthToVerticalBeams();
				new SetElementPlacementDirection(Frame, FrameHost.Document).SetPlacementDirection();
				// A true result from detail creation stops framing before the cut, mark and
				// persist steps.
				if (CreateDetails(updater))
				{
					return true;
				}
				// A true result from the frame cutter stops framing before marking.
				if (new FrameCutter(Frame, FrameHost).CutFrame())
				{
					return true;
				}
				new FrameMarker(Frame, FrameHost, FrameHostProfile.NeededLayer).SetFramingMark(Frame, true);
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// The frame is persisted on the host layer before parts are created and before the
				// final post-processing.
				Frame.PersistOn(FrameHost, FrameLayer);
				CreateParts();
				if (EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser)
				{
					return true;
				}
				// The "OK" parameter is set to true on every frame beam returned, after
				// persisting.
				Frame.GetAllFrameBeams(FrameHost.Document, true, false).ForEach(x =>
				{
					FramingParameterUtils.SetParameterValue(x, "OK", true);
				});
				OnLayerFrameFinishedOrUpdated();
				// When plate splitting is also on, the negated flag is passed to the stud
				// splitter.
				if (GLOBAL_SETTINGS.SplitStudsWithFrameCommand)
				{
					new AllFrameStudSplitter(Frame, FrameHost, !GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand).Split();
				}
				if (GLOBAL_SETTINGS.SplitTopBottomPlatesWithFrameCommand)
				{
					// The transaction is committed before the automatic plate split. Its return
					// value becomes FrameWall's result, so "stopped" can also come from that
					// split.
					GlobalTransaction.CommitTransactionWallPlus();
					GLOBAL_STATE.ResetParameterPersistor();
					return AutoPlateSplitter.AutoSplitAndUpdate(this, false);
				}
			}
			catch
			{
				// Passed on so the caller rolls the half-built frame back and reports the failure.
				throw;
			}
			return false;
		}

		/// <summary>
		/// True when any bottom plate segment (read with the true flag) or any top plate segment
		/// has a side cut-out connection; a null connection counts as none.
		/// </summary>
		private bool PlatesHasSideCutOpeningConnection()
		{
			return Frame.GetBottomPlateSegments(true).Any(segment => segment.SideCutOpeningConnection?.HasConnection() ?? false)
				|| Frame.GetTopPlateSegments().Any(segment => segment.SideCutOpeningConnection?.HasConnection() ?? false);
		}

		private void BeforeFrameStarted()
		{
			// Opening configurations are synchronised only when common opening configurations are
			// enabled globally.
			if (CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations)
			{
				new CommonOpeningConfigurationManager(Frame.DefaultFrameInfo as FrameConfigurationInfo, null).SynchOpeningConfigsBeforeFraming();
			}
		}

		/// <summary>
		/// True when a gap-in-layer or T-join split carries T-join settings with a non-zero
		/// lengthen distance. _reUpdater must already exist; otherwise the access throws, the catch
		/// runs and the result is false.
		/// </summary>
		private bool HasGapsInLayerAndGapHasExtendTopBottomPlateSettings()
		{
			try
			{
				foreach (SegmentSplitInfo split in _reUpdater._neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer || x.SplitReason == SplitReasons.TJoin))
				{
					// A split with no stored T-join settings is skipped.
					FrameJoinSplitData splitData = split.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
					if (splitData != null && !splitData.LengthenDistance.IsZero())
					{
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Post-processing shared by a full framing run: parts split/cut, numbering of frame and
		/// host parts, parameter copy to noggings, analytical lines, stud-to-plate reconnection and
		/// material copy, in that order.
		/// </summary>
		public void OnLayerFrameFinishedOrUpdated()
		{
			SplitPartsAndCutIfNeeded(FrameHost, Frame);
			SortMarkSingleFrameByNumberingSetup.ProcessSingleFrameByNumberingSetup(this);
			SingleHostPartSorter.ProcessSingleHostPartsByNumberingSetup(this);
			new ParameterCopierFromAnyStudInstanceToHorizonatalNoggings(Frame, FrameHost.Document).Copy();
			new FrameElementsAnalyticalLinesOnFramePlane(Frame, DatumPlane, FrameHost.Document).SetAnalyticalCurvesOnFramePlane();
			new ReconnectStudToPlateSolidInSteeped(this).Reconnect();
			new LayerMaterialToElements(this).CopyMaterialToAllElements();
			// Parameters are copied from the main frame only when this frame is set to align with
			// it.
			if (FrameAllignUtils.IsAlignWithMainFrameNeeded(Frame))
			{
				new CopyParametersFromAlignedFrame().Copy(Frame, TotalFrameUtils.GetMainFrameForAlignWithMainFrame(FrameHost, Frame), FrameHost.Document);
			}
		}

		/// <summary>
		/// Two mutually exclusive branches on whether the direct host is a Part: non-part hosts get
		/// their parts split when the global option is on, part hosts get cut by the frame beams
		/// when the frame's tool setting is on.
		/// </summary>
		public static void SplitPartsAndCutIfNeeded(FramingHost frameHost, TotalFrame frame)
		{
			if (GLOBAL_SETTINGS.SplitPartsWithFrameCommand && !(frameHost.DirectFrameHost is Part))
			{
				new PartSplitter(frameHost.Document).SplitParts(FramingLocalizationUtils.GetString("cSplitParts", ""), new List<WallAndFrames>() { WallAndFrames.Get(frameHost, frame) });
			}
			if (frame.CommonWallFrameInfo.ToolsSettings.CutPartHostWithFrameElements && frameHost.DirectFrameHost is Part)
			{
				PartSplitter.CutPartWithBeams(frameHost.DirectFrameHost as Part, frame.GetAllFrameBeams(frameHost.Document, false, false));
			}
		}

		/// <summary>
		/// Opening boxes use the frame's openings, with real widths by default, the third flag true
		/// and the fourth false.
		/// </summary>
		public List<OrientedXYZBox> GetOpeningBoxes(bool calculateRealBoxWidth = true)
		{
			return OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, false, calculateRealBoxWidth, true, false, null);
		}

		#region Service properties.

		/// <summary>
		/// ProfileTopCenterPoint - this is point used for calculation. ProfileTopCenterPointIsLocked if false returns
		/// ProfileTopCenterPoint. Depending on conditions {CommonFrameInfo.TopProfileCenterPoint in other words ProfileTopCenterPoint) is recalculated to match different conditions.
		/// </summary>
		public XYZ ProfileTopCenterPoint
		{
			// The first read calculates and caches the point; later reads return the cached value
			// until the setter replaces it.
			get
			{
				// We do not allow recalculation by floating point error during life cycle of the framing;
				if (_profileTopCenterPoint == null)
				{
					_profileTopCenterPoint = GetProfileTopCenterPoint();
				}

				return _profileTopCenterPoint;
			}
			// While locked, assignments are ignored. Otherwise the value is projected onto the
			// datum plane; if that throws or yields null, the raw value is stored.
			set
			{

				//Lock point to prevent recalculation during framing poscess
				if (!ProfileTopCenterPointIsLocked)
				{
					XYZ point = null;
					try
					{
						point = DatumPlane.PointProjectionOnPlane(value);
					}
					catch
					{
					}
					if (point != null)
					{
						_profileTopCenterPoint = point;
					}
					else
					{
						_profileTopCenterPoint = value; // Fix altitude for floor and roof if they do not lay on plane.
					}
				}
			}
		}

		/// <summary>
		/// Built in the constructor; the internal setter lets other framing classes swap symbol
		/// sets.
		/// </summary>
		public FrameSymbols FramingSymbols { get; internal set; }
		/// <summary>
		/// _framesVectors
		///FrameVectors property get MUST ALWAYS get calculated by the same host.
		/// </summary>
		public FrameVectors FramesVectors
		{
			// The first read builds vectors from FrameHost.ParentHost and later reads reuse them,
			// so they come from one host for the manager's life.
			get
			{
				if (_framesVectors == null)
				{
					_framesVectors = new FrameVectors(FrameHost.ParentHost);
				}

				return _framesVectors;
			}
			set
			{
				_framesVectors = value;
			}
		}

		/// <summary>
		/// ModifiedByRotateBySlopeButNotByOffsets - thsi field is needed because host profile can be modified because
		/// of different sloped offsets cutting profile, neededTopProfile and neededBottomProfile are based on cutted host profile
		/// adn have always zero offset that need to be used by mitter etc , so we save actuall profile without offsets 
		/// in this propertyy if if offsets exists and Top and / or bottom plates Rotated by  slope. 
		/// </summary>
		public ProfileCurveModel ModifiedByRotateBySlopeButNotByOffsets
		{
			// Set only as the out value of FixHackProfileCurveModel when the host profile model is
			// built; it stays null until then.
			get { return _modifiedByRotateBySlopeButNotByOffsets; }
		}
		/// <summary>
		/// Set only when the frame follows the current layer profile; the top and bottom model
		/// calculators receive it, and it may still be null.
		/// </summary>
		public ReintersectOnLayerByPlane.ProfileEdgeCurvesWithSlopedFaceInfo ProfileCurvesWithJoinedSlopedFaceInfo { get; private set; }
		public ProfileCurveModel FrameHostProfileCurveModel
		{
			get
			{
				if (_frameHostProfileCurveModel == null)
				{
					// The model is built from the host profile along LeftToRight and then adjusted
					// by FixHackProfileCurveModel in every case except the current-layer-profile
					// mode with the static flag off.
					_frameHostProfileCurveModel = ProfileCurveModelUtils.GetProfileCurveModel(FrameHost, FrameHostProfile, FramesVectors.LeftToRight);
					//If there custom profile set by user for framing to match current layer, Profile MUST BE rotated by slope
					//and do not transform profile like we do for hahdled layer host profile.
					//No channge to current code. User set ig=t by chouice if he want so.
					if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
					{
						// Edge slopes from the joined sloped faces are stored for the top and
						// bottom calculators before any offset adjustment is applied.
						ProfileCurvesWithJoinedSlopedFaceInfo =
						  new ReintersectOnLayerByPlane().SetProfileModelEdgeSlopes(FrameHost.DirectFrameHost, FrameHostProfile.ProfilePlane.FramePlane, _frameHostProfileCurveModel);

						if (AllowFixHackProfileDifOffsetsToFrameLayersByCurrentLayerProfile)
						{
							_frameHostProfileCurveModel = FixHackProfileCurveModel(_frameHostProfileCurveModel, out _modifiedByRotateBySlopeButNotByOffsets);
						}
					}
					else
					{
						_frameHostProfileCurveModel = FixHackProfileCurveModel(_frameHostProfileCurveModel, out _modifiedByRotateBySlopeButNotByOffsets);
					}
				}

				return _frameHostProfileCurveModel;
			}
			set
			{
				_frameHostProfileCurveModel = value;
			}
		}
		public ProfileCurveModel FrameHostWithOpeningsProfileCurveModel
		{
			get
			{
				// Built from the profile that still contains the openings, then passed through the
				// same fix; the out model is discarded, so ModifiedByRotateBySlopeButNotByOffsets
				// comes only from the plain profile model.
				if (_frameHostWithOpeningsProfileCurveModel == null)
				{
					_frameHostWithOpeningsProfileCurveModel = ProfileCurveModelAnalyzer.GetProfileCurveModel(FrameHostProfile.ProfileWithOpenings, null, FramesVectors.LeftToRight, FramesVectors.BottomToTop, true);
					if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
					{
						_frameHostWithOpeningsProfileCurveModel = FixHackProfileCurveModel(_frameHostWithOpeningsProfileCurveModel, out _);
					}
					else
					{
						_frameHostWithOpeningsProfileCurveModel = FixHackProfileCurveModel(_frameHostWithOpeningsProfileCurveModel, out _);
					}
				}

				return _frameHostWithOpeningsProfileCurveModel;
			}

			set { _frameHostWithOpeningsProfileCurveModel = value; }
		}

		/// <summary>
		/// Lazily calculated; it needs TmpFrame.Center and the fixed host profile model, so
		/// TmpFrame must be set first.
		/// </summary>
		public TopProfileModel NeededTopProfileModel
		{
			get
			{
				if (_neededTopProfileModel == null)
				{
					_neededTopProfileModel = GetNeededTopProfileModel();
				}

				return _neededTopProfileModel;
			}
			internal set
			{
				_neededTopProfileModel = value;
			}
		}

		/// <summary>
		/// Lazily calculated in the same way as the top model; FrameWall and the opening analyzer
		/// reset it to force a rebuild.
		/// </summary>
		public BottomProfileModel NeededBottomProfileModel
		{
			get
			{
				if (_neededBottomProfileModel == null)
				{
					_neededBottomProfileModel = GetNeededBottomProfileModel();
				}

				return _neededBottomProfileModel;
			}
			set
			{
				_neededBottomProfileModel = value;
			}
		}
		public List<FrameOpening> FrameHostOpenings
		{
			get
			{
				if (_frameHostOpenings == null)
				{
					// The profile size is recorded before the search, so the analyzer can detect
					// whether opening analysis changed the host profile.
					int profileSizePriorOpeningAnalysis = FrameHostProfile.Profile.Size;
					// Called by the opening search with the modified profile. If the size changed
					// (for example 4 before and 6 after), all four cached models are cleared and
					// both curve models rebuilt at once, so the returned tuple holds fresh ones.
					Func<HostObjectProfileInLayer, Tuple<ProfileCurveModel, ProfileCurveModel>> analyzer =
					 delegate (HostObjectProfileInLayer modifiedProfile)
					 {

						 if (profileSizePriorOpeningAnalysis != FrameHostProfile.Profile.Size)
						 {
							 FrameHostProfileCurveModel = null;
							 FrameHostWithOpeningsProfileCurveModel = null;
							 NeededBottomProfileModel = null;
							 NeededTopProfileModel = null;
							 // The discards only force the lazy getters to rebuild now; the needed
							 // top and bottom models stay null until their next read.
							 var _ = FrameHostProfileCurveModel;
							 var __ = FrameHostWithOpeningsProfileCurveModel;
						 }
						 return new Tuple<ProfileCurveModel, ProfileCurveModel>(FrameHostProfileCurveModel, FrameHostWithOpeningsProfileCurveModel);
					 };

					_frameHostOpenings = FrameOpeningUtils.GetOpeningsForFraming(FrameHost, FramingSymbols.VerticalStudSymbol.Symbol, Frame,
						 FrameHostProfile, null, FrameHostProfileCurveModel, FrameHostWithOpeningsProfileCurveModel, analyzer);

					// Size-limit filtering runs after the openings are found. If any link in the
					// settings chain is null, the openings are kept unfiltered.
					_frameHostOpenings = Frame?.CommonWallFrameInfo?.ToolsSettings?
						.OpeningSizeLimits?.Filter(_frameHostOpenings) ?? _frameHostOpenings;

					// Each opening's identity is persisted so a copied frame can match its
					// openings later.
					SetOpeningExtendedDataForCopyFrameReasons(_frameHostOpenings);
					// Opening sides that touch a side cut-out are cleared on the opening list and
					// frame.
					SideCutOutOpeningManager.NullifySidesIfHasSideCutOutOpening(_frameHostOpenings, Frame);
				}

				return _frameHostOpenings;
			}
			internal set
			{
				_frameHostOpenings = value;
			}
		}
		/// <summary>
		/// Same calculation as WallConnectionInfo but with the variant flag true. For non-wall
		/// hosts it returns null, and since nothing is cached it checks the host again on every
		/// access.
		/// </summary>
		public CoreConnectionInfo WallConnectionInfoValidForLenthenAnalytical
		{
			get
			{
				if (_wallConnectionInfoValidForLenthenAnalytical == null)
				{
					if (FrameHost.DirectFrameHost is Wall)
					{
						_wallConnectionInfoValidForLenthenAnalytical = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(FrameHost.DirectFrameHost as Wall,
							 FrameHostProfile, Frame, FramingSymbols.VerticalStudSymbol.B, 0, true, true);
					}
				}
				return _wallConnectionInfoValidForLenthenAnalytical;
			}
		}

		/// <summary>
		/// Core start/end points of a wall host, taken with the vertical stud B size and the
		/// variant flag false; used for stud start/end points and first-stud spacing.
		/// </summary>
		public CoreConnectionInfo WallConnectionInfo
		{
			get
			{
				if (_wallConnectionInfo == null)
				{
					if (FrameHost.DirectFrameHost is Wall)
					{
						_wallConnectionInfo = WallCoreConnectionUtilities.GetWallCoreStartEndPoint(FrameHost.DirectFrameHost as Wall,
							 FrameHostProfile, Frame, FramingSymbols.VerticalStudSymbol.B, 0, false, true);
					}
				}
				return _wallConnectionInfo;
			}
		}

		/// <summary>
		/// Created on first access from the host, datum plane and frame, and then reused.
		/// </summary>
		public CurtainWallProfileCurveModelCalculator CurtainWallModel
		{
			get
			{
				if (_curtainWallModel == null)
					_curtainWallModel = new CurtainWallProfileCurveModelCalculator(FrameHost, DatumPlane, Frame);
				return _curtainWallModel;
			}
		}

		#endregion

		#region Service Methods

		#region Get profile models


		/// <summary>
		///      This method gets needed top bottom profile based on frameworking settings .
		/// Figuring out needed top, bottom profile is one of the
		///      most important steps. Needed top, and bottom profiles are critical for framing building, because we should be able to cut the models to match inner
		/// profiles.
		/// </summary>
		public BottomProfileModel GetNeededBottomProfileModel(bool bottomPad = false)
		{

			// Unlike the top calculator, the bottom one receives null in place of the top center.
			// Both are evaluated against the fixed host profile model and TmpFrame.Center.
			BottomProfileModelCalculator
				 modelBottomCalculator = new BottomProfileModelCalculator(DatumPlane, null, FrameHostProfile.GetCurrentLayer(), Frame, FrameHost,
					FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo);

			return modelBottomCalculator.GetBottomProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, false, null, null, false, false);
		}

		/// <summary>
		///      This method calculates needed top profile for hosts.
		/// </summary>
		/// <returns></returns>
		public TopProfileModel GetNeededTopProfileModel(bool topCover = false, double topWithExternal = 0)
		{
			// Uses the cached top center point and the current layer width; the result depends on
			// the lazily fixed host profile model.
			TopProfileModelCalculator modelCalculator = new TopProfileModelCalculator(DatumPlane, ProfileTopCenterPoint,
				FrameHostProfile.GetCurrentLayer(), Frame, FrameHost, FrameHostProfile.GetCurrentLayerWidth(), ProfileCurvesWithJoinedSlopedFaceInfo);
			return modelCalculator.GetTopProfileModel(FrameHostProfileCurveModel, TmpFrame.Center, false);
		}
		#endregion

		#region Get Studs


		/// <summary>
		/// Every beam returned by GetAllFrameBeams (not only verticals) gets the current layer
		/// width and its "Distance To" value, the distance from the host's external side to this
		/// layer's center.
		/// </summary>
		public void SetCurrentlayerWidthToVerticalBeams()
		{
			double currentLayerWidth = FrameHostProfile.GetCurrentLayerWidth();
			double distanceFromExternlaToLayerCenter = Frame.GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FrameHost);
			Frame
				 .GetAllFrameBeams(FrameHost.Document, false, false).ForEach(x =>
				 {
					 SetLayerWidth(x, currentLayerWidth, distanceFromExternlaToLayerCenter); // normal width need t rotate by hotizontal plane.
				 });
		}


		/// <summary>
		/// Writes the layer width through BeamCreator and stores the distance in the beam's
		/// "Distance To" parameter.
		/// </summary>
		private static void SetLayerWidth(FamilyInstance x, double currentLayerWidth, double distanceFromExternlaToLayerCenter)
		{
			BeamCreator.SetCurentLayerWidth(x, currentLayerWidth);
			FramingParameterUtils.SetParameterValue(x, "Distance To", distanceFromExternlaToLayerCenter);
		}

		/// <summary>
		/// The offset is divided by cos(roof slope) and then by cos(pitch); the pitch on the Z
		/// plane is used when plates are not rotated by slope. Example: offset 1, roof slope 0,
		/// pitch 60° gives 1/1/0.5 = 2.
		/// </summary>
		public static double GetTopPlateAppliedOffset(ProfileSegment segment, double offset, bool rotateBySlope)
		{
			double pitch = segment.Pitch;
			if (!rotateBySlope)
			{
				pitch = segment.PitchOnZPlane;
			}
			offset /= DoubleUtilities.SafeCos(segment.RoofSlope);
			return offset / DoubleUtilities.SafeCos(pitch);
		}

		/// <summary>
		/// Same computation as the top version: offset / cos(roof slope) / cos(chosen pitch).
		/// </summary>
		public static double GetBottomPlateAppliedOffset(ProfileSegment segment, double offset, bool rotateBySlope)
		{
			double pitch = segment.Pitch;
			if (!rotateBySlope)
			{
				pitch = segment.PitchOnZPlane;
			}
			offset /= DoubleUtilities.SafeCos(segment.RoofSlope);
			return offset / DoubleUtilities.SafeCos(pitch);
		}

		/// <summary>
		/// For FreeBoth spacing, a stud is needed when alignment requires it; otherwise the global
		/// option decides whether the count rule is used, and if it is off the result is false. For
		/// Both spacing the count rule decides. Any other spacing type returns false.
		/// </summary>
		public bool IsStudInCenterNeeded(double distanceBetween, TotalFrame totalWallFrame, double distance)
		{
			if (totalWallFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
			{
				if (totalWallFrame.CommonWallFrameInfo.StudOnCenterIsRequiredByAllign)
				{
					return true;
				}
				if (GLOBAL_SETTINGS.ALLOW_CENTER_FOR_FREE_BOTH)
				{
					return IsAddStudOnCenter(distanceBetween, totalWallFrame, distance);
				}
			}
			return totalWallFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both && IsAddStudOnCenter(distanceBetween, totalWallFrame, distance);
		}

		/// <summary>
		/// Counts studs across the remaining length after the surface-converted side offsets and
		/// returns true when the count is zero or odd. Example: distance 10, offsets 1 and 1,
		/// spacing 2 gives remaining 8, 8/2 = 4, count 5, odd, so true.
		/// </summary>
		private bool IsAddStudOnCenter(double distanceBetween, TotalFrame totalWallFrame, double distance)
		{
			bool result = false;
			int studCount;
			double leftOffset = totalWallFrame.CommonWallFrameInfo.DGL1 + totalWallFrame.GetSideOffset(FrameSide.Left);
			double rightOffset = totalWallFrame.CommonWallFrameInfo.DGR1 + totalWallFrame.GetSideOffset(FrameSide.Right);
			leftOffset = DatumPlane.GetDistanceOnSurface(leftOffset);
			rightOffset = DatumPlane.GetDistanceOnSurface(rightOffset);
			double remainingDistance = distance - leftOffset - rightOffset;
			if (remainingDistance < 0)
			{
				studCount = 0;
			}
			else
			{
				// Rounding to three decimals before the ceiling keeps float noise from adding a
				// stud. For example, 8/1.6 can come out as 5.0000000001; rounded it stays 5, so
				// the count is 6, even, and the result is false.
				studCount = (int)Math.Ceiling(Math.Round(remainingDistance / distanceBetween, 3)) + 1;
			}
			if (studCount == 0 || studCount % 2 == 1)
			{
				result = true;
			}
			return result;
		}
		#endregion
		#region Get coordinates
		/// <summary>
		///    This method is used to get real start point and end points for stud updating (vertical studs).
		/// </summary>
		/// <param name="frame"></param>
		/// <param name="leftDir"></param>
		/// <param name="leftP"></param>
		/// <param name="rightP"></param>
		public void
			 GetFloorStartEndPointsWithNoOffset(TotalFrame frame, XYZ leftDir, out XYZ leftP, out XYZ rightP)
		{
			// These finds are outside the try, so a frame without a left or right side segment
			// throws to the caller.
			leftP = frame.SideSegments.Find(x => x.Side == FrameSide.Left).ProfileCurve.GetStartPoint(); // We nede exact point that hold studs for start.
			rightP = frame.SideSegments.Find(x => x.Side == FrameSide.Right).ProfileCurve.GetStartPoint();
			try
			{
				// When an end configuration is not empty, each point is moved outward by that
				// side's symbol offset: left against leftDir, right along leftDir.
				if (!frame.GetLeftEndFrameSegment().IsEmptyWallEndConfig())
				{
					leftP = leftP + leftDir.Negate() * FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Left, Frame, FrameHost.Document, 0);
				}

				if (!frame.GetRightEndFrameSegment().IsEmptyWallEndConfig())
				{
					rightP = rightP + leftDir * FrameEndUtils.GetSideFamilySymbolOffset(FrameSide.Right, Frame, FrameHost.Document, 0);
				}
			}
			catch
			{
			}
		}



		/// <summary>
		///    This method gets profile center top point. In most case top profile center is distributed ar middle, but sometimes it can be changed like on roof because at the top middle
		/// can be located in different place. Also in some cases profile center top should be calculated manually by some points.
		/// </summary>
		/// <returns></returns>
		public XYZ GetProfileTopCenterRecalculated(XYZ startP, XYZ leftDir)
		{
			// An explicit distance from the start is used only when the point is not locked, the
			// distance is positive and spacing is FreeBoth. Example: startP (0,0,0), leftDir
			// (1,0,0), distance 3 gives (3,0,0) projected onto the datum plane.
			try
			{
				if (!ProfileTopCenterPointIsLocked && Frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart > 0 &&
					Frame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
				{
					XYZ point = startP + leftDir * Frame.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart;
					return DatumPlane.PointProjectionOnPlane(point);
				}
			}
			catch
			{
			}
			// The fallback also applies when the explicit path throws: the cached top center
			// projected onto the datum plane.
			return DatumPlane.PointProjectionOnPlane(ProfileTopCenterPoint);
		}

		/// <summary>
		/// Returns 0 unless the host type info is found, the current layer is in its configuration
		/// and the current layer's center curve is an Arc. Otherwise the distance is measured from
		/// the middle of that arc to an outer sheathing arc, plus half that layer's width.
		/// </summary>
		public static double GetDistanceFromCurentLayerCenterToExternalArcLastSheating(HostObjectProfileInLayer frameHostProfile)
		{
			HostObjectAttrbutesAndLayerInfo
				 info = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frameHostProfile.Host.ParentHost.GetHostObjectType(), null);

			if (info != null && info.FindInConfig(frameHostProfile.Host.Document, frameHostProfile.GetCurrentLayer()) != null)
			{
				double distance = 0;
				try
				{
					if (frameHostProfile.GetCurrentLayer().CenterCurve is Arc arc)
					{
						XYZ p = arc.GetMiddlePointOfCurve();

						double distToPoint = 0;
						// Just get first external arc on   last sheating layer.
						// if no sheasing layer found distance will be zero.
						foreach (CompoundStructureLayerInfo layer in frameHostProfile.GetAllLayers(true))
						{
							Arc lastArc = layer.CenterCurve as Arc;

							// Only arcs with a larger radius than the current layer and than the
							// best found so far qualify, so the final value comes from the
							// sheathing layer with the largest radius.
							if (lastArc != null && lastArc.Radius > arc.Radius && lastArc.Radius > distToPoint)
							{
								HostObjectLayerConfigVM info2 = info.FindInConfig(frameHostProfile.Host.Document, layer);

								if (info2 != null && FrameLayerTypeUtils.IsSheathing(info2.FramingLayerType))
								{
									distToPoint = lastArc.Radius;
									// Example: the current arc's middle point lies 1 from its
									// projection on the chosen sheathing arc, and that layer is
									// 0.1 wide, so the result is 1 + 0.05 = 1.05.
									distance = PointUtils.GetDistance(ProjectionUtils.GetPointProjected(lastArc, p), p, tolerance: 0);
									distance = distance + layer.Layer.Width / 2;
								}
							}
						}
					}
				}
				catch
				{
				}

				return distance;
			}
			return 0;
		}
		/// <summary>
		///    This method is used to get real start point and end points for stud updating (vertical studs).
		/// </summary>
		/// <param name="frame"></param>
		/// <param name="leftDir"></param>
		/// <param name="leftP"></param>
		/// <param name="rightP"></param>
		public void GetStartEndPointsForVerticalStudPlacement(TotalFrame frame, XYZ leftDir, ref XYZ leftP, ref XYZ rightP)
		{
			// Starts from the simple start/end points; a triangular end then replaces its point
			// with the triangle segment's start point projected onto the datum plane.
			GetFrameStartEndPointSimple(frame, leftDir, out leftP, out rightP);

			try
			{
				EndFrameSegment rightSegment = frame.GetRightEndFrameSegment();
				if (rightSegment != null && rightSegment.IsTriangle())
				{
					XYZ point = rightSegment.ProfileCurve.GetStartPoint();
					if (point != null)
					{
						rightP = DatumPlane.PointProjectionOnPlane(point);
					}
				}
				EndFrameSegment leftSegment = frame.GetLeftEndFrameSegment();
				if (leftSegment != null && leftSegment.IsTriangle())
				{
					XYZ point = leftSegment.ProfileCurve.GetStartPoint();
					if (point != null)
					{
						leftP = DatumPlane.PointProjectionOnPlane(point);
					}
				}
			}
			catch
			{
			}
		}
		/// <summary>
		///    This method is used to get real start point and end points for stud updating (vertical studs).
		/// </summary>
		/// <param name="frame"></param>
		/// <param name="leftDir"></param>
		/// <param name="leftP"></param>
		/// <param name="rightP"></param>
		public void GetFrameStartEndPointSimple(TotalFrame frame, XYZ leftDir, out XYZ leftP, out XYZ rightP)
		{
			// Both points start as null. Walls use the core start and end; other hosts use the
			// side segment start points with the end symbol offsets. All points are projected onto
			// the datum plane. A failure leaves the points null or half set.
			leftP = null;
			rightP = null;
			try
			{
				if (FrameHost.DirectFrameHost is Wall)
				{
					try
					{
						leftP = WallConnectionInfo.CoreStart;
						rightP = WallConnectionInfo.CoreEnd;
						leftP = DatumPlane.PointProjectionOnPlane(leftP);
						rightP = DatumPlane.PointProjectionOnPlane(rightP);
					}
					catch
					{
					}
				}
				else
				{
					try
					{
						GetFloorStartEndPointsWithNoOffset(frame, leftDir, out leftP, out rightP);
						leftP = DatumPlane.PointProjectionOnPlane(leftP);
						rightP = DatumPlane.PointProjectionOnPlane(rightP);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}
		#endregion

		/// <summary>
		/// This method creates vertical frame segment for additional vertical support stud.
		/// </summary>
		/// <param name="createData"></param>
		/// <param name="insertCurve"></param>
		/// <returns></returns>
		internal VerticalFrameSegment GetAdditionalVerticalSupportStudFrameSegment(AdditionalVerticalAdditionalStudCreateData createData, Line insertCurve)
		{
			// Builds a support-stud segment on the given line, taking its top UID from the end
			// segment and its bottom UID from the start segment; returns null if building it
			// throws.
			try
			{
				return new VerticalFrameSegment(insertCurve, 99, FrameSide.Left) // We are using left because this is ot real vertical. Left is not applicable in validaion.
				{
					TopUID = createData.EndSegment.SegmentUID,
					BottomUID = createData.StartSegment.SegmentUID
				};
			}
			catch
			{
			}
			return null;
		}
		/// <summary>
		/// Casts an unbounded line through startPoint along DatumPlane.BottomToTop and intersects
		/// it with the host profile. It needs at least two hits, running from the first to the
		/// last; the top and bottom UIDs come from the plate segments those end points touch.
		/// Otherwise, or on any exception, it returns null.
		/// </summary>
		public VerticalFrameSegment GetAdditionalVerticalFrameSegment(TotalFrame frame, XYZ startPoint)
		{
			VerticalFrameSegment result = null;
			try
			{
				try
				{
					XYZ leftDir2, rightDir2;
					// Init refreshes TmpFrame's directions and center before the insert points are
					// calculated.
					Init(out leftDir2, out rightDir2);
					XYZ topToBottom = DatumPlane.BottomToTop;
					#region Initial settings for additional element
					XYZ insertStartPointOrigin, endPointOrigin;
					AdditionalStudInsertLineCalculator.GetStartPointForAdditionalVertical(this, out insertStartPointOrigin,
						 out endPointOrigin);
					insertStartPointOrigin = DatumPlane.PointProjectionOnPlane(insertStartPointOrigin);
					#endregion
					IntersectManager intersectManager = new IntersectManager(FrameHostProfile.Profile, DatumPlane);

					double limit;
					XYZ interPoint1 =
					 ProfileUtilities.GetClosestPoint(FrameHostProfile.Profile, insertStartPointOrigin, true);


					interPoint1 = DatumPlane.PointProjectionOnPlane(interPoint1);
					startPoint = DatumPlane.PointProjectionOnPlane(startPoint);
					XYZ interPoint2 = insertStartPointOrigin;

					// The search limit is the 2D distance between the insert origin and the
					// closest profile point plus 0.01; the same limit is used to connect to the
					// top and bottom segments.
					limit = PointUtils.Get2DDistance(interPoint1, interPoint2) + 0.01;
					Line line = LineUtils.NewLineUnbound(startPoint, topToBottom);
					List<XYZ> intersect = intersectManager.Intersect(line, limit);
					XYZ_ByDirectionComparer comparer =
						 new XYZ_ByDirectionComparer(topToBottom);
					if (intersect != null && intersect.Count > 0)
					{
						intersect.Sort(comparer);
						// Points are sorted along the direction and pushed onto the datum plane,
						// then sorted again, because pushing can change their order along the
						// direction.
						intersect = DatumPlane.PushPointsOnPlane(intersect);
					}

					if (intersect != null && intersect.Count >= 2)
					{
						intersect.Sort(comparer); // Sort back
						// The code treats the first sorted point as the bottom end and the last as
						// the top end.
						VerticalFrameSegment verticalElement = new VerticalFrameSegment(LineUtils.NewLineBound(intersect.First(), intersect.Last()), 99, FrameSide.Left); // We are using left because this is not real vertical. Left is not applicable in validaion.
						ConnectsToTopBottomProfileHelper segmentConnector = ConnectsToTopBottomProfileHelper.GetFromFrame(frame, limit);

						verticalElement.TopUID = segmentConnector.GetConnectedTopSegmentUid(intersect.Last());
						verticalElement.BottomUID = segmentConnector.GetConnectedBottomSegmentUid(intersect.First());
						result = verticalElement;
					}
				}
				catch
				{
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		///    This method finds top / bottom sogment that is perpendicular to stud by it's normal. Used
		///    for t connections. New method relays on new field added to each segment (IList<T> Segments): and recently calculated needed neededtop and bottom.
		///    Also uses base plate for side studs recently calculated.
		///
		/// NOTE: NEEDED bottom is recalculated for base plate. 
		/// </summary>
		/// <param name="point">Connctors middle point for T.</param>
		/// <param name="leftSegmentGroup"></param>
		/// <param name="rightSegmentGroup"></param>
		/// <param name="bottomToTop"></param>
		/// <param name="intersectionPoint"></param>
		/// <param name="lengthenDist"></param>
		/// <returns></returns>
		public static T FindJoinsToProfile<T>(XYZ point, LeftProfileSegmentGroup<T> leftSegmentGroup, RightProfileSegmentGroup<T> rightSegmentGroup
			 , XYZ bottomToTop, out XYZ intersectionPoint, double lengthenDist = 0) where T : ProfileSegment
		{
			// Left group segments are tested before right group segments, and the first segment
			// whose curve contains the point wins. If none matches, or a test throws, the
			// king-stud lookup decides and also supplies intersectionPoint.
			intersectionPoint = null;
			try
			{
				if (leftSegmentGroup != null)
				{
					foreach (T segment in leftSegmentGroup.Segments)
					{

						if (IsPointPerpendicularAndZeroDistanceToSegment(point, segment.ProfileCurve, out intersectionPoint, lengthenDist))
						{
							return segment;
						}

					}
				}
				if (rightSegmentGroup != null)
				{
					foreach (T segment in rightSegmentGroup.Segments)
					{
						//If to segment is perpendicular and it' from point to plane distance is zero.
						if (IsPointPerpendicularAndZeroDistanceToSegment(point, segment.ProfileCurve, out intersectionPoint, lengthenDist))
						{
							return segment;
						}

					}
				}
			}
			catch
			{
			}
			return FrameOpeningUtils.FindJoinsToKingStud<T>(point, leftSegmentGroup, rightSegmentGroup, out intersectionPoint, bottomToTop, lengthenDist);
		}

		/// <summary>
		/// The curve is lengthened at both ends by lengthenDist when that is non-zero. The point is
		/// projected onto it and counts as on the segment only if the projection almost equals the
		/// point; the projection is returned through the out parameter.
		/// </summary>
		private static bool IsPointPerpendicularAndZeroDistanceToSegment(XYZ point, ProfileCurve profileCurve, out XYZ projectionPoint, double lengthenDist = 0)
		{
			projectionPoint = null;
			try
			{
				if (profileCurve != null)
				{
					Curve curve = profileCurve.GetCurve();
					if (!lengthenDist.IsZero())
					{
						curve = curve.LenthenCurve(lengthenDist, lengthenDist);
					}
					XYZ projectionPointOnPlane = ProjectionUtils.GetPointProjected(curve, point);
					if (projectionPointOnPlane != null &&
						 VectorUtils.GetVector(point, projectionPointOnPlane).IsAlmostEqualTo(XYZ.Zero))
					{
						projectionPoint = projectionPointOnPlane;
						return true;
					}
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Handles the left and right side segments separately, each in its own try, so a failure
		/// on one side does not block the other. A side with a beam shortens the nearest top
		/// segment to a plane at the beam's start; a side without a beam goes through the triangle
		/// path.
		/// </summary>
		public static void ShortenTopToSide(Document doc, HostObjectProfileInLayer frameHostProfile, TopProfileModel neededTop, 
			BottomProfileModel neededBottom, TotalFrame frame, WallFramingManager frameManager)
		{
			try
			{
				FrameVectors frameVectors = frame.CommonWallFrameInfo.FrameV;
				// The roof flag goes into the plane shortening for top plates only; the bottom
				// version always passes false.
				bool isRoof = GLOBAL_STATE.IsRoof();
				try
				{
					EndFrameSegment fs = frame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);


					if (fs != null)
					{
						FamilyInstance inst = fs.GetFirstFramingBeam(doc);
						if (inst != null)
						{
							// The plane's normal is the beam direction crossed with the frame
							// normal (negated on the right side) and it passes through the start
							// of the beam's location curve, so it lies along the side stud.
							Plane startPlane = PlaneUtils.NewPlane(LocationUtils.GetVectorOfElementLocationLine(inst).CrossProduct(frameVectors.Normal), CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(inst), 0));
							TopProfileSegment top = ProfileSegmentUtils
								 .GetSegmentClosestToPlane<TopProfileSegment>(startPlane, neededTop.LeftSegmentGroup.Segments, neededTop.RightSegmentGroup.Segments) as TopProfileSegment;

							if (top != null)
							{
								// Save original _lengthenAnalyticalLinesLeft  befor extermal extensions changed. That is needed because ids during framing can be updated and regarden.
								if (top.LengthenAnalyticalLines0.IsDoublesEqual(0))
								{
									ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(
										startPlane, top, isRoof);
								}
								else if (!WallJoinTypeUtils.IsVJoin(fs.JoinType))
								{
									top.LengthenAnalyticalLines0 = top.LengthenAnalyticalLines0 +
										 FramingBeamUtils.GetB(inst) / 2;
								}


							}

						}
						else
						{
							ShortenTopToBottom(frameVectors, frameHostProfile, neededTop, neededBottom, frame, fs, frameManager);
						}
					}
				}
				catch (Exception)
				{

				}
				try
				{
					EndFrameSegment es = frame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);

					if (es != null)
					{
						FamilyInstance inst = es.GetFirstFramingBeam(doc);
						if (inst != null)
						{
							Plane startPlane = PlaneUtils.NewPlane(LocationUtils.GetVectorOfElementLocationLine(inst).CrossProduct(frameVectors.Normal).Negate(), CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(inst), 0));
							TopProfileSegment top = ProfileSegmentUtils
								 .GetSegmentClosestToPlane<TopProfileSegment>(startPlane, neededTop.LeftSegmentGroup.Segments, neededTop.RightSegmentGroup.Segments) as TopProfileSegment;

							if (top != null)
							{
								// Save original _lengthenAnalyticalLinesLeft  befor extermal extensions changed. That is needed because ids during framing can be updated and regarden.
								if (top.LengthenAnalyticalLines1.IsDoublesEqual(0))
								{
									ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(
										startPlane, top, isRoof);
								}
								else if (!WallJoinTypeUtils.IsVJoin(es.JoinType))
								{
									top.LengthenAnalyticalLines1 = top.LengthenAnalyticalLines1 +
										 FramingBeamUtils.GetB(inst) / 2;
								}


							}

						}
						else
						{
							ShortenTopToBottom(frameVectors, frameHostProfile, neededTop, neededBottom, frame, es, frameManager);
						}
					}
				}
				catch (Exception)
				{

				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Only for triangle ends: a plane through the triangle start, with normal BottomToTop
		/// crossed with the frame normal, selects the nearest top segment. If there is one, the
		/// nearest bottom segment is returned; otherwise null.
		/// </summary>
		public static BottomProfileSegment GetBottomIntersectingSegmentTriangleSituation(EndFrameSegment wallEndSegment, TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors)
		{
			if (wallEndSegment.IsTriangle())
			{
				Plane startPlane = PlaneUtils.NewPlane(frameVectors.BottomToTop.CrossProduct(frameVectors.Normal), wallEndSegment.ProfileCurve.GetStartPoint());

				LeftProfileSegmentGroup<TopProfileSegment> leftGroup = neededTop.LeftSegmentGroup;
				RightProfileSegmentGroup<TopProfileSegment> rightGroup = neededTop.RightSegmentGroup;
				TopProfileSegment top = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftGroup.Segments, rightGroup.Segments) as TopProfileSegment;
				if (top != null)
				{
					LeftProfileSegmentGroup<BottomProfileSegment> lbottom = neededBottom.LeftSegmentGroup;
					RightProfileSegmentGroup<BottomProfileSegment> rightBottom = neededBottom.RightSegmentGroup;
					return ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, lbottom.Segments, rightBottom.Segments) as BottomProfileSegment;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds the bottom and top segments at a triangle end and, when a top exists, hands them
		/// to the overload that trims the top to the triangle point.
		/// </summary>
		private static void ShortenTopToBottom(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile, TopProfileModel neededTop, BottomProfileModel neededBottom, TotalFrame frame, EndFrameSegment wallEndSegment, WallFramingManager frameManager)
		{
			if (wallEndSegment.IsTriangle())
			{
				BottomProfileSegment bottomSegment = GetBottomIntersectingSegmentTriangleSituation(wallEndSegment, neededTop, neededBottom, frameVectors);
				Plane startPlane = PlaneUtils.NewPlane(frameVectors.BottomToTop.CrossProduct(frameVectors.Normal), wallEndSegment.ProfileCurve.GetStartPoint());

				LeftProfileSegmentGroup<TopProfileSegment> leftGroup = neededTop.LeftSegmentGroup;
				RightProfileSegmentGroup<TopProfileSegment> rightGroup = neededTop.RightSegmentGroup;
				TopProfileSegment top = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftGroup.Segments, rightGroup.Segments) as TopProfileSegment;
				if (top != null)
				{
					ShortenTopToBottom(frameVectors, frameHostProfile, neededTop, neededBottom, frame, bottomSegment, top, startPlane, wallEndSegment, frameManager);
				}
			}
		}



		/// <summary>
		/// For a triangle end that has both a top and a bottom segment: sets the top's start slope
		/// on the left (or end slope on the right) and the Z-plane slope, and adds an external
		/// flange from the last connectable bottom plate element. Only the left end also copies the
		/// bottom's face plane as the lengthen plane.
		/// </summary>
		public static void SetSlopeTopTriangle(EndFrameSegment wallEndSegment, TotalFrame frame, TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors, Document doc)
		{
			if (wallEndSegment.IsTriangle())
			{

				BottomProfileSegment bottomSegment = GetBottomIntersectingSegmentTriangleSituation(wallEndSegment, neededTop, neededBottom, frameVectors);
				Plane startPlane = PlaneUtils.NewPlane(frameVectors.BottomToTop.CrossProduct(frameVectors.Normal), wallEndSegment.ProfileCurve.GetStartPoint());

				LeftProfileSegmentGroup<TopProfileSegment> leftGroup = neededTop.LeftSegmentGroup;
				RightProfileSegmentGroup<TopProfileSegment> rightGroup = neededTop.RightSegmentGroup;
				ProfileSegment top = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftGroup.Segments, rightGroup.Segments);
				if (top != null && bottomSegment != null)
				{
					double slopedTop = MitterByParameters.GetStartSlopeNewWay(frame.IsTopRotateBySlope(top), frame, top, bottomSegment,
						frame.CommonWallFrameInfo.FrameV.BottomToTop);
					if (wallEndSegment.Side == FrameSide.Left)
					{
						top.SlopeP0 = slopedTop;
						top.SlopeP0onZPlane = BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(bottomSegment.ProfileCurve.GetVector(),
							 top.ProfileCurve.GetVector());
						if (bottomSegment.CurveFacePlane != null)
						{
							top.LeftLengthen = bottomSegment.CurveFacePlane;
						}

						// 2019_05_07
						// Fixture for triangle jpin when both top and bottom plate define. (Bottom aract is being placed phisicaly in wrong position.
						top.StartFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeBottomPlate(frame, doc, bottomSegment, true);
						top.StartFlangeType = StartFlangeType.External;
					}
					else
					{
						top.SlopeP1 = slopedTop;
						top.SlopeP1onZPlane =
							 BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(bottomSegment.ProfileCurve.GetVector(),
								  top.ProfileCurve.GetVector());
						// 2019_05_07
						// Fixture for triangle jpin when both top and bottom plate define. (Bottom aract is being placed phisicaly in wrong position.
						top.EndFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeBottomPlate(frame, doc, bottomSegment, true);
						top.EndFlangeType = StartFlangeType.External;
					}
				}
			}
		}

		/// <summary>
		/// The plane at the triangle start faces LeftToRight (reversed on the right) and picks the
		/// nearest bottom segment. Its end slope, Z-plane slope and external flange are set from
		/// the top segment: P1/EndFlange on the right, P0/StartFlange on the left.
		/// </summary>
		public static void SetSlopeBottomTriangle(EndFrameSegment wallEndSegment, Document doc, TotalFrame frame, TopProfileModel neededTop, BottomProfileModel neededBottom, FrameVectors frameVectors)
		{
			if (wallEndSegment.IsTriangle())
			{
				TopProfileSegment topSegment = GetTopIntersectingSegmentTriangleSituation(wallEndSegment, neededBottom, neededTop, frameVectors);

				Plane startPlane = PlaneUtils.NewPlane(frameVectors.LeftToRight, wallEndSegment.ProfileCurve.GetStartPoint());
				if (wallEndSegment.Side == FrameSide.Right)
				{
					startPlane = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), wallEndSegment.ProfileCurve.GetStartPoint());
				}
				LeftProfileSegmentGroup<BottomProfileSegment> leftGroup = neededBottom.LeftSegmentGroup;
				RightProfileSegmentGroup<BottomProfileSegment> rightGroup = neededBottom.RightSegmentGroup;
				ProfileSegment bottomSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftGroup.Segments, rightGroup.Segments);

				if (bottomSegment != null)
				{
					XYZ bottomVector = bottomSegment.ProfileCurve.GetVector();
					double slopedBottom = MitterByParameters.GetEndSlopeNewWay(frame.IsBottomRotateBySlope(bottomSegment), frame, bottomSegment, topSegment, frame.CommonWallFrameInfo.FrameV.BottomToTop);
					if (wallEndSegment.Side == FrameSide.Right)
					{
						bottomSegment.SlopeP1 = slopedBottom;
						bottomSegment.SlopeP1onZPlane =
							 BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(topSegment.ProfileCurve.GetVector(), bottomVector);
						//2019_05_08
						//It represents external(to plate cut) flange that Needs to be placed as a part of tirangle connectivity.
						bottomSegment.EndFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, topSegment, doc, true);
						bottomSegment.EndFlangeType = StartFlangeType.External;
					}
					else
					{
						bottomSegment.SlopeP0 = slopedBottom;
						bottomSegment.SlopeP0onZPlane =
							 BeamCreator.GetSlopeOnZPlaneFromPerpendicularV1(topSegment.ProfileCurve.GetVector(), bottomVector);

						//2019_05_08
						//It represents external(to plate cut) flange that Needs to be placed as a part of tirangle connectivity.
						bottomSegment.StartFlange = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(frame, topSegment, doc, true);
						bottomSegment.StartFlangeType = StartFlangeType.External;
					}
					// For floors without plate mitring, a second bottom segment with a different
					// UID is picked, left group first. The slopes between the two are set on their
					// facing ends, with signs chosen by side; this overwrites the first segment's
					// opposite-end slope.
					if (!frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value &&
						  GLOBAL_STATE.FRAME_HOST_TYPE == WallFramingHosts.FLOOR)
					{
						BottomProfileSegment bottom =
							neededBottom.LeftSegmentGroup
								 .Segments.Find(x => x.UID != bottomSegment.UID) ??
							neededBottom.RightSegmentGroup
								 .Segments.Find(x => x.UID != bottomSegment.UID);
						if (bottom != null)
						{
							XYZ vector = bottom.ProfileCurve.GetVector();
							XYZ topPerpenducular = vector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
							XYZ bottomPerpenducular = bottomVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
							// Taking the smaller of the angles to the perpendicular and to its
							// reverse keeps each value between 0° and 90°. For example, two
							// bottoms at right angles give 0, because one lies along the other's
							// perpendicular.
							double bottomToSlope = Math.Min(topPerpenducular.GetRealAngle(bottomVector), topPerpenducular.Negate().GetRealAngle(bottomVector));
							double bottomFromSlope = Math.Min(bottomPerpenducular.GetRealAngle(vector), bottomPerpenducular.Negate().GetRealAngle(vector));
							if (wallEndSegment.Side == FrameSide.Right)
							{
								bottomSegment.SlopeP0 = -bottomFromSlope;
								bottom.SlopeP1 = bottomToSlope;
							}
							else
							{
								bottomSegment.SlopeP1 = bottomFromSlope;
								bottom.SlopeP0 = -bottomToSlope;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The angle between the bottom direction and the top's in-plane perpendicular, limited to
		/// 0°–90°. Example: top (1,0,0) with frame normal (0,1,0) gives perpendicular (0,0,1), and
		/// a bottom along (1,0,1) gives 45°. It returns 0 on any exception.
		/// </summary>
		public static double GetSlopeBetweetTopAndBottomSegment(TotalFrame frame, bool rotateBySlope, ProfileSegment bottomSegment, ProfileSegment topSegment)
		{
			double result = 0;
			try
			{


				XYZ bottomVector = bottomSegment.ProfileCurve.GetVector();
				XYZ topVector = topSegment.ProfileCurve.GetVector();
				XYZ topPerpenducular = topVector.CrossProduct(frame.CommonWallFrameInfo.FrameV.Normal);
				// Without rotate-by-slope both vectors are flattened to Z = 0 and the
				// perpendicular is taken against the global Z axis, so only the plan angle counts.
				if (!rotateBySlope)
				{
					bottomVector =
						 PointUtils.GetXYZWithZ(bottomVector, 0);
					topVector =
						 PointUtils.GetXYZWithZ(topVector, 0);
					topPerpenducular =
						 topVector.CrossProduct(XYZ.BasisZ);
				}

				result = Math.Min(topPerpenducular.GetRealAngle(bottomVector), topPerpenducular.Negate().GetRealAngle(bottomVector));

			}
			catch
			{
			}
			return result;
		}
		/// <summary>
		/// Get triangle subjected top segment for triangle on the left and right or bottom to the top triangle configuration.
		/// </summary>
		/// <param name="wallEndSegment"></param>
		/// <param name="neededBottom"></param>
		/// <param name="neededTop"></param>
		/// <param name="frameVectors"></param>
		/// <returns></returns>
		private static TopProfileSegment GetTopIntersectingSegmentTriangleSituation(EndFrameSegment wallEndSegment, BottomProfileModel neededBottom, TopProfileModel neededTop, FrameVectors frameVectors)
		{
			if (wallEndSegment.IsTriangle())
			{
				Plane startPlane = PlaneUtils.NewPlane(frameVectors.LeftToRight, wallEndSegment.ProfileCurve.GetStartPoint());
				if (wallEndSegment.Side == FrameSide.Right)
				{
					startPlane = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), wallEndSegment.ProfileCurve.GetStartPoint());
				}

				LeftProfileSegmentGroup<BottomProfileSegment> leftGroup = neededBottom.LeftSegmentGroup;
				RightProfileSegmentGroup<BottomProfileSegment> rightGroup = neededBottom.RightSegmentGroup;
				BottomProfileSegment bottomTriangleIntersectedSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftGroup.Segments, rightGroup.Segments) as BottomProfileSegment;

				// We do not need to check if closes plate to segemnt  is perpendicular by it s NORMAL. Users do ot expercs it from triangle.
				if (bottomTriangleIntersectedSegment != null)
				{
					LeftProfileSegmentGroup<TopProfileSegment> ltop = neededTop.LeftSegmentGroup;
					RightProfileSegmentGroup<TopProfileSegment> rightTop = neededTop.RightSegmentGroup;
					return ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, ltop.Segments, rightTop.Segments) as TopProfileSegment;
				}
			}
			return null;
		}

		/// <summary>
		///    This method shortens and lengthen top segment by bottom segment providing triangle. It shortens/ lengthen top even if bottom segment
		/// creates intersection.
		/// </summary>
		/// <param name="startPlane"></param>
		/// <param name="topSegment"></param>
		/// <param name="bottomSegment"></param>
		private static void ShortenTopToBottom(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile, TopProfileModel neededTop,
			 BottomProfileModel neededBottom, TotalFrame frame, BottomProfileSegment bottomSegment, TopProfileSegment topSegment, Plane startPlane, EndFrameSegment triangleEndSegment, WallFramingManager frameManager)
		{
			if (bottomSegment != null && topSegment != null)
			{
				PlateInsertLineType insertLineType = PlateInsertLineType.LastConnectableBeamCenter;
				Curve topInsertCurve = new TopProfileInsertLineCalculator(frameManager, 0).GetTopInsertCurve(topSegment, insertLineType);
				Curve bottomLine = new BottomProfileInsertLineCalculator(frameManager, 0).GetBottomSegmentInsertCurve2(bottomSegment, insertLineType);

				if (topInsertCurve != null && bottomLine != null)
				{
					XYZ triangleP = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(topInsertCurve),
						 CurveUtils.MakeUnbound(bottomLine), null);
					if (triangleP != null)
					{
						startPlane = PlaneUtils.NewPlane(startPlane.Normal, triangleP);
						if (topSegment.LengthenAnalyticalLines0.IsDoublesEqual(0))
						{
							ProfileSegmentUtils.ShortenLengthenSegmentToPlane(startPlane, topSegment, false, false
								, (ProfileSegment seg, bool startLengthened) =>
								{
									if (startLengthened)
									{

										seg.LeftLengthen = new EndLengthen(new BottomProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(bottomSegment), bottomLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
									}
									else
									{
										seg.RightLengthen = new EndLengthen(new BottomProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(bottomSegment), bottomLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
									}
								}, false);
							if (triangleEndSegment != null)
							{
								if (triangleEndSegment.IsTriangle())
								{
									// The triangle end's curve is projected onto the moved plane
									// so the side edge passes through the new corner.
									triangleEndSegment.ProfileCurve.SetCurve(ProjectionUtils.CurveProjectionOnPlane(triangleEndSegment.ProfileCurve.GetCurve(), startPlane));
								}

							}
						}

					}
				}
			}
		}

		/// <summary>
		/// Finds the top and the bottom segments nearest a plane at the triangle start, then trims
		/// the bottom to the point where the plate insert lines meet.
		/// </summary>
		private static void ShorthentBottomToTop(FrameVectors frameVectors, HostObjectProfileInLayer frameHostProfile, BottomProfileModel neededBottom, TopProfileModel neededTop, TotalFrame totalWallFrame, EndFrameSegment triangleEnd, WallFramingManager frameManager)
		{
			if (triangleEnd.IsTriangle())
			{
				TopProfileSegment topSegment = GetTopIntersectingSegmentTriangleSituation(triangleEnd, neededBottom, neededTop, frameVectors);

				Plane startPlane = PlaneUtils.NewPlane(frameVectors.LeftToRight, triangleEnd.ProfileCurve.GetStartPoint());
				if (triangleEnd.Side == FrameSide.Right)
				{
					startPlane = PlaneUtils.NewPlane(frameVectors.LeftToRight.Negate(), triangleEnd.ProfileCurve.GetStartPoint());
				}

				LeftProfileSegmentGroup<BottomProfileSegment> leftGroup = neededBottom.LeftSegmentGroup;
				RightProfileSegmentGroup<BottomProfileSegment> rightGroup = neededBottom.RightSegmentGroup;
				BottomProfileSegment bottomTriangleIntersectedSegment = ProfileSegmentUtils.GetSegmentClosestToPlane(startPlane, leftGroup.Segments, rightGroup.Segments) as BottomProfileSegment;

				if (bottomTriangleIntersectedSegment != null)
				{
					ShorthentBottomToTop(frameHostProfile, neededBottom, neededTop, totalWallFrame, topSegment, bottomTriangleIntersectedSegment, startPlane, triangleEnd, frameManager);
				}
			}
		}

		/// <summary>
		///    This method shortens and lengthen bottom segment by top segment for triangle configuration where top configuration edge lays on side edge plane.
		/// </summary>
		/// <param name="frameHostProfile"></param>
		/// <param name="neededBottom"></param>
		/// <param name="neededTop"></param>
		/// <param name="frame"></param>
		/// <param name="topSegment"></param>
		/// <param name="bottomSegment"></param>
		/// <param name="startPlane"></param>
		private static void ShorthentBottomToTop(HostObjectProfileInLayer frameHostProfile, BottomProfileModel neededBottom, TopProfileModel neededTop, TotalFrame frame, TopProfileSegment topSegment, BottomProfileSegment bottomSegment, Plane startPlane, EndFrameSegment triangleEnd, WallFramingManager frameManager)
		{
			// Mirrors the top trimming with the roles swapped: the bottom is cut or extended to
			// the corner when its start analytical lengthen is zero. Extended ends record the top
			// segment's face normal and the start of the top insert line.
			if (topSegment != null)
			{
				PlateInsertLineType insertLineType = PlateInsertLineType.LastConnectableBeamCenter;
				Curve topLine = new TopProfileInsertLineCalculator(frameManager, 0).GetTopInsertCurve(topSegment, insertLineType);
				Curve bottomLine = new BottomProfileInsertLineCalculator(frameManager, 0).GetBottomSegmentInsertCurve2(bottomSegment, insertLineType);
				if (topLine != null && bottomLine != null)
				{
					XYZ triangleP = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(topLine), CurveUtils.MakeUnbound(bottomLine), null);
					if (triangleP != null)
					{
						startPlane = PlaneUtils.NewPlane(startPlane.Normal, triangleP);
						if (bottomSegment.LengthenAnalyticalLines0.IsDoublesEqual(0))
						{
							ProfileSegmentUtils.ShortenLengthenSegmentToPlane(startPlane, bottomSegment, false, false
								, (ProfileSegment seg, bool startLengthened) =>
								{
									if (startLengthened)
									{
										seg.LeftLengthen = new EndLengthen(new TopProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(topSegment), topLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);

									}
									else
									{
										seg.RightLengthen = new EndLengthen(new TopProfileSegmentsFacePlaneFiller(frameManager.Frame).GetNormal(topSegment), topLine.GetEndPoint(0), EndLengthenType.ExternallyLengthenedByOtherElements);
									}
								}, false);
							if (triangleEnd != null)
							{
								if (triangleEnd.IsTriangle())
								{
									triangleEnd.ProfileCurve.SetCurve(ProjectionUtils.CurveProjectionOnPlane(triangleEnd.ProfileCurve.GetCurve(), startPlane));
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Mirrors ShortenTopToSide for bottom plates, with two differences: the plane normal is
		/// LeftToRight (reversed on the right) rather than derived from the beam, and the uncut
		/// bottom segment touching that plane is trimmed too.
		/// </summary>
		public static void ShortenBottomToSide(Document doc, HostObjectProfileInLayer frameHostProfile, BottomProfileModel neededBottom, TopProfileModel neededTop, TotalFrame frame, WallFramingManager frameManager)
		{
			try
			{
				EndFrameSegment result = frame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);

				if (result != null)
				{
					FamilyInstance inst = result.GetFirstFramingBeam(doc);
					if (inst != null)
					{
						Plane startPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(inst), 0));
						BottomProfileSegment bottom = ProfileSegmentUtils
							 .GetSegmentClosestToPlane<BottomProfileSegment>(startPlane, neededBottom.LeftSegmentGroup.Segments, neededBottom.RightSegmentGroup.Segments) as BottomProfileSegment;

						if (bottom != null)
						{
							// Save original _lengthenAnalyticalLinesLeft  befor extermal extensions changed. That is needed because ids during framing can be updated and regarden.
							if (bottom.LengthenAnalyticalLines0.IsDoublesEqual(0))
							{
								ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(
									 startPlane, bottom, false);

								// The uncut segment is trimmed as well so cut and uncut bottom
								// models end at the same side plane.
								BottomProfileSegment uncutBottom = ProfileSegmentUtils.GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<ProfileSegment>(
									 startPlane, neededBottom.GetBottomPlateUnCutSegments(), bottom) as BottomProfileSegment;
								if (uncutBottom != null)
								{
									ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(
										 startPlane, uncutBottom, false);
								}
							}
							else if (!WallJoinTypeUtils.IsVJoin(result.JoinType))
							{
								bottom.LengthenAnalyticalLines0 = bottom.LengthenAnalyticalLines0 +
									 FramingBeamUtils.GetB(inst) / 2;
							}
						}
					}
					else
					{
						ShorthentBottomToTop(frame.CommonWallFrameInfo.FrameV, frameHostProfile, neededBottom, neededTop, frame, result, frameManager);
					}
				}
			}
			catch (Exception)
			{

			}

			try
			{
				EndFrameSegment es = frame.SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
				if (es != null)
				{
					FamilyInstance inst = es.GetFirstFramingBeam(doc);
					if (inst != null)
					{
						Plane startPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(),
							 CurveUtils.GetEndPoint(LocationUtils.GetLocationCurveCurve(inst), 0));
						BottomProfileSegment bottom = ProfileSegmentUtils
							 .GetSegmentClosestToPlane<BottomProfileSegment>(startPlane, neededBottom.LeftSegmentGroup.Segments, neededBottom.RightSegmentGroup.Segments) as BottomProfileSegment;
						if (bottom != null)
						{
							if (bottom.LengthenAnalyticalLines1.IsDoublesEqual(0))
							{
								ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(
									 startPlane, bottom, false);
								BottomProfileSegment uncutBottom = ProfileSegmentUtils.GetUnsiplitedSegmentClosestToPlaneCheckIfItTouchesThatPlane<ProfileSegment>(
									 startPlane, neededBottom.GetBottomPlateUnCutSegments(), bottom) as BottomProfileSegment;
								if (uncutBottom != null)
								{
									ProfileSegmentUtils.ShortenLengthenSegmentToPlaneSegmentRemainsInFrame(
										 startPlane, uncutBottom, false);
								}
							}
							else if (!WallJoinTypeUtils.IsVJoin(es.JoinType))
							{
								bottom.LengthenAnalyticalLines1 = bottom.LengthenAnalyticalLines1 +
									 FramingBeamUtils.GetB(inst) / 2;
							}
						}
					}
					else
					{
						ShorthentBottomToTop(frame.CommonWallFrameInfo.FrameV, frameHostProfile, neededBottom, neededTop, frame, es, frameManager);
					}
				}
			}
			catch (Exception)
			{

			}
		}
		#region Needed models creation support

		/// <summary>
		/// Created once with the configuration type and host profile. Its opening boxes are
		/// computed only at that moment (real widths, additional elements, no frame-opening boxes),
		/// so later opening changes do not update them.
		/// </summary>
		private FramingUpdater GetFramingUpdater()
		{
			if (_reUpdater == null)
			{
				_reUpdater = new FramingUpdater(FrameHost.Document, FrameHost, Frame.GetConfigurationType(), FrameHostProfile)
				{
					_frameManager = this,
					_frame = Frame,
					OpeningBoxes = OrientedXyzBoxUtils.GetOpeningBoxes(Frame, FrameHost.Document, calculateRealBoxWidth: true, calculateFrameOpeningBoxes: false, calculateAdditionalElementsBoxes: true)
				};
			}
			return _reUpdater;
		}

		public FramePolygon GetFramePolygon()
		{
			if (_framePolygon == null)
			{
				// The polygon is computed from the shared updater on first request and then
				// cached.
				_framePolygon = FramePolygon.GetFramePolygon(GetFramingUpdater());
			}
			return _framePolygon;
		}

		public void AllignFramingByBasePointIfNeeded()
		{
			// Stud alignment to the project base point runs only for a main-frame configuration
			// with grid alignment switched on.
			if (ConfigurationTypeUtils.IsMainFrame(Frame.GetConfigurationType()) && Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid)
			{
				FrameAllignByProjectBasePointUtils.UpdateStudAllignemenByProjectBasePoint(this);
			}
		}


		/// <summary>
		/// First tries the middle of the left and right origins, carried up along BottomToTop to
		/// the top of the fixed profile model. Walls fall back to the middle of the highest profile
		/// points; floors do the same in a transformed position. It returns null if everything
		/// fails.
		/// </summary>
		public XYZ GetProfileTopCenterPoint()
		{
			XYZ point = null;
			try
			{
				try
				{
					XYZ leftOrigin = TotalFrameUtils.GetLeftRightOrigin(this, FrameSide.Left);
					XYZ rightOrigin = TotalFrameUtils.GetLeftRightOrigin(this, FrameSide.Right);

					if (leftOrigin != null && rightOrigin != null)
					{
						XYZ origin = DatumPlane.GetMiddlePoint(leftOrigin, rightOrigin, Frame.CommonWallFrameInfo.FrameV.Normal);

						origin = FrameHostProfileCurveModel.IntersectWithTop(origin, FramesVectors.BottomToTop, false);

						return origin;
					}
				}
				catch
				{
				}
				if (FrameHost.ParentHost is Wall)
				{
					List<XYZ> maxPoints = BaseProfileManager.GetMaxZProfilePoints(FrameHostProfile.Profile);
					if (maxPoints != null && maxPoints.Count > 1)
					{
						// With two or more highest points their middle is used, corrected if the
						// datum is an arc; otherwise the single point is returned, and a null list
						// throws into the outer catch, giving null.
						return DatumPlane.RecalculateMiddlePointIfArc(BaseProfileManager.GetMiddlePoint(maxPoints), Frame.CommonWallFrameInfo.FrameV.Normal);
					}
					return maxPoints[0];
				}

				// For floors profile is not 2D XYZ within only subtructs and adds big
				// numbers when middle point is being calculated which causes floating point errors.
				// To fix we need to transform maxPoints into floor position transform middle point and transform back.
				Transform trans = FloorUtils.GetFloorTransformToWallPossiton(DatumPlane.BottomToTop, DatumPlane.LeftToRight);
				// Highest points are found in the transformed floor position, averaged, and mapped
				// back with the same transform.
				List<XYZ> maxPointsFloor = BaseProfileManager.GetMaxZProfilePointsFloor(FrameHostProfile.Profile, trans);
				if (maxPointsFloor != null && maxPointsFloor.Count > 1)
				{
					XYZ pt = BaseProfileManager.GetMiddlePoint(maxPointsFloor);
					pt = trans.OfPoint(pt);
					return DatumPlane.RecalculateMiddlePointIfArc(pt, Frame.CommonWallFrameInfo.FrameV.Normal);
				}
				return DatumPlane.RecalculateMiddlePointIfArc(trans.OfPoint(maxPointsFloor[0]), Frame.CommonWallFrameInfo.FrameV.Normal);
			}
			catch
			{

			}
			return point;
		}
		private void SetOpeningExtendedDataForCopyFrameReasons(List<FrameOpening> _frameHostOpenings)
		{
			try
			{
				// Identities are persisted in list order; the first failure stops the rest,
				// because the whole loop sits inside one try.
				_frameHostOpenings.ForEach(x =>
				{
					FrameOpeningidentityInfo.Persist(x.OpeningInfo.GetOpening(FrameHost.Document));
				});
			}
			catch
			{
			}
		}

		/// <summary>
		/// The out model first wraps the unmodified curve lists. If recalculation is needed, the
		/// profile is adjusted, the out model is rebuilt from the adjusted model, and then cut and
		/// uncut top and bottom curves are offset by the difference between plain and sloped
		/// offsets.
		/// </summary>
		private ProfileCurveModel FixHackProfileCurveModel(ProfileCurveModel frameHostProfileCurveModel, out ProfileCurveModel modifiedByRotateBySlopeButNotByOffsets)
		{

			modifiedByRotateBySlopeButNotByOffsets = new ProfileCurveModel(
				frameHostProfileCurveModel.BottomCurves
				, frameHostProfileCurveModel.LeftSideCurves
				, frameHostProfileCurveModel.RightSideCurves
				, frameHostProfileCurveModel.TopCurves);
			if (IsProfileRecalculationRequred(frameHostProfileCurveModel))
			{
				ModifyProfileIfNotRotateBySlope(frameHostProfileCurveModel);

				// Save non zero based profile. Iniitial that is ok for tops and bottom offset analisys
				modifiedByRotateBySlopeButNotByOffsets = new ProfileCurveModel(frameHostProfileCurveModel);
				// Offset host profile to top 
				double topOffset = Frame.GetTopOffset(false) - Frame.GetTopSlopedOffset();
				topOffset = -topOffset;
				bool rotateBySlope = Frame.IsTopRotateBySlope();
				// When the frame follows the current layer profile and face rotation allows this
				// plate, the offset is applied as if the plate were not rotated by slope.
				if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile && TopBottomPlateOnFacePlaneRotationExtensions.AllowTopPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace))
				{
					rotateBySlope = false;
				}
				FrameProfileRecalulatorDifferentSlopedOffsets recalulatorDifferentSlopedOffsets = new FrameProfileRecalulatorDifferentSlopedOffsets(this);
				// Cut curves are offset with the slope taken into account; uncut curves get the
				// same offset with useSlope false.
				recalulatorDifferentSlopedOffsets.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.TopCurves, topOffset, true, rotateBySlope, useSlope: true);
				recalulatorDifferentSlopedOffsets.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.TopCurvesUnCut, topOffset, true, rotateBySlope, useSlope: false);


				// Offset host profile to bottom 
				double bottomOffset = Frame.GetBottomOffset(false) - Frame.GetBottomSlopedOffset();
				bool rotateBySlopeBottom = Frame.IsBottomRotateBySlope();
				if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile && TopBottomPlateOnFacePlaneRotationExtensions.AllowBottomPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace))
				{
					rotateBySlopeBottom = false;
				}
				recalulatorDifferentSlopedOffsets.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.BottomCurves, bottomOffset, false, rotateBySlopeBottom, useSlope: true);
				recalulatorDifferentSlopedOffsets.FixHackProfileCurveModelInner(Frame, frameHostProfileCurveModel, frameHostProfileCurveModel.BottomCurvesUnCut, bottomOffset, false, rotateBySlopeBottom, useSlope: false);

			}
			return frameHostProfileCurveModel;
		}


		/// <summary>
		/// This method apllies changes do host profile when top and / or bottom plates are not rotated by slope
		/// or when there are different sloped offsets.
		/// </summary>
		/// <param name="frameHostProfileCurveModel"></param>

		private void ModifyProfileIfNotRotateBySlope(ProfileCurveModel frameHostProfileCurveModel)
		{

			// Host profile curves are moved onto the datum plane before they are changed.
			try
			{
				if (GLOBAL_STATE.FRAME_HOST_TYPE != WallFramingHosts.FLOOR)
				{
					// A bound line through the first curve's start, 5 units each way along the
					// datum normal, is intersected with the datum plane. The whole model is
					// translated by the vector from that start toward the hit point, scaled by
					// their distance.
					XYZ startP = CurveUtils.GetEndPoint(frameHostProfileCurveModel.AllCurves[0], 0);

					Line l = LineUtils.NewLineBound(startP + DatumPlane.Normal * 5, startP + DatumPlane.Normal.Negate() * 5);
					XYZ p = DatumPlane.CurvePlaneIntersection(l, true);
					Transform t = Transform.CreateTranslation(VectorUtils.GetVector(startP, p) * (startP.DistanceTo(p)));
					frameHostProfileCurveModel.ApplyTransform(t);
				}
			}
			catch
			{

			}
			// Use host.IsPart() instead of checking if Frame host and parent host are equal
			// Because host can also be part directly currently part host is found by calculator only if ther category in allowed;
			bool topChanged = false;
			bool bottomChanged = false;
			bool isPart = FrameHost.IsPart();
			// The protector is built from the curves before any change; curves it reports as side
			// cut-out curves are never moved.
			SideCutOutProfileProtectorFromTopBottomPlateChanges changeProtector = new SideCutOutProfileProtectorFromTopBottomPlateChanges(
				 frameHostProfileCurveModel.GetAllCurvesInContiniousManerLikeInCurveArray()
				 , frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault()
				 , frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault()
				 , Frame.CommonWallFrameInfo.FrameV.BottomToTop);

			// The corner connections are recorded before any curve moves, using a 0.0001
			// tolerance, so only corners that were joined originally are closed again.
			bool left = CurveUtils.AreConnected(frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault(),
				frameHostProfileCurveModel?.TopCurves?.FirstOrDefault(), 0.0001);
			bool right = CurveUtils.AreConnected(frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault(),
				frameHostProfileCurveModel?.TopCurves?.LastOrDefault(), 0.0001);
			bool leftB = CurveUtils.AreConnected(frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault(),
				frameHostProfileCurveModel?.BottomCurves?.FirstOrDefault(), 0.0001);
			bool rightB = CurveUtils.AreConnected(frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault(),
				frameHostProfileCurveModel?.BottomCurves?.LastOrDefault(), 0.0001);

			try
			{
				// Bottom curves are shifted unless the frame follows the current layer profile and
				// face rotation allows the bottom plate.
				if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile == false
				    || TopBottomPlateOnFacePlaneRotationExtensions.AllowBottomPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace) == false)
				{
					if (Frame.IsBottomRotateBySlope() == false)
					{
						bottomChanged = true;
						// Example: layer distance 0.5 and a curve 30° from ground give 0.5 × tan
						// 30° ≈ 0.289, applied along the curve direction crossed with the datum
						// normal.
						double layerDistance = GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer();

						// The connection matrix is taken before the curves move, so CloseLines
						// knows which neighbours to rejoin.
						List<ProfileCurvesJoins> bal =
							 FrameProfileRecalulatorDifferentSlopedOffsets
							 .GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.BottomCurves,
							  Frame.CommonWallFrameInfo.FrameV.LeftToRight);
						for (int i = 0; i < frameHostProfileCurveModel.BottomCurves.Count; i++)
						{
							if (changeProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.BottomCurves[i]) == false)
							{
								Curve curve = frameHostProfileCurveModel.BottomCurves[i];

								XYZ vector = curve.GetVectorOfCurve();
								double distance = layerDistance * Math
										 .Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector,
											  true));
								// Perpendicular vector.
								XYZ ver = vector.CrossProduct(DatumPlane.Normal);
								frameHostProfileCurveModel.BottomCurves[i] = curve.CreateTransformed(
									 Transform.CreateTranslation(ver * distance));
							}
						}

						CloseLines(frameHostProfileCurveModel.BottomCurves, bal);
					}
					else if (GLOBAL_STATE.FRAME_HOST_TYPE !=
					         WallFramingHosts
					            .FLOOR
					&& isPart == false) // Issue fixed for floor and roof id id different offsets + bottom or top plate rotated by slope. For part edge lays on datum plane so, no extra offsets are needed for horizontal plate. 
					{
						bottomChanged = true;
						// For rotated bottoms on non-floor, non-part hosts, the distance to the
						// top of the layer is used, and curves parallel to LeftToRight are left in
						// place.
						double layerDistance = GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer();

						List<ProfileCurvesJoins> bal =
							 FrameProfileRecalulatorDifferentSlopedOffsets
							 .GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.BottomCurves,
								  Frame.CommonWallFrameInfo.FrameV.LeftToRight);
						for (int i = 0; i < frameHostProfileCurveModel.BottomCurves.Count; i++)
						{
							if (changeProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.BottomCurves[i]) == false)
							{
								Curve curve = frameHostProfileCurveModel.BottomCurves[i];

								XYZ vector = curve.GetVectorOfCurve();
								if (!FramesVectors.LeftToRight.IsVectorsEqualAnySide(vector))
								{
									double distance = layerDistance * Math
											 .Tan(
												  BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector, true));
									// Perpendicular vector.
									XYZ ver = vector.CrossProduct(DatumPlane.Normal);
									frameHostProfileCurveModel.BottomCurves[i] = curve.CreateTransformed(
										 Transform.CreateTranslation(ver * distance));
								}
							}
						}

						CloseLines(frameHostProfileCurveModel.BottomCurves, bal);
					}
				}
			}
			catch
			{

			}

			try
			{
				// The same rule for top curves: shifted unless the frame follows the current layer
				// profile and face rotation allows the top plate.
				if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile == false
					 || TopBottomPlateOnFacePlaneRotationExtensions.AllowTopPlate(Frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace) == false)
				{
					if (Frame.IsTopRotateBySlope() == false)
					{
						List<ProfileCurvesJoins> bal = FrameProfileRecalulatorDifferentSlopedOffsets
							 .GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.TopCurves,
								  Frame.CommonWallFrameInfo.FrameV.LeftToRight);

						topChanged = true;
						double layerDistance = GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer();
						for (int i = 0; i < frameHostProfileCurveModel.TopCurves.Count; i++)
						{
							if (changeProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.TopCurves[i]) == false)
							{
								Curve curve = frameHostProfileCurveModel.TopCurves[i];

								XYZ vector = curve.GetVectorOfCurve();
								double distance = layerDistance * Math
										 .Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector, true));
								// Perpendicular vector.
								XYZ ver = vector.CrossProduct(DatumPlane.Normal);
								frameHostProfileCurveModel.TopCurves[i] = curve.CreateTransformed(
									 Transform.CreateTranslation(ver * distance));
							}

						}

						CloseLines(frameHostProfileCurveModel.TopCurves, bal);
					} // Issue fixed for floor and roof id id different offsets + bottom or top plate rotated by slope.
					else if (GLOBAL_STATE.FRAME_HOST_TYPE != WallFramingHosts.FLOOR && isPart == false)
					{
						List<ProfileCurvesJoins> bal = FrameProfileRecalulatorDifferentSlopedOffsets
							 .GetIsCurvesIsConnectedMatrix(frameHostProfileCurveModel.TopCurves,
								  Frame.CommonWallFrameInfo.FrameV.LeftToRight);
						topChanged = true;
						// For rotated tops on non-floor, non-part hosts, the distance to the
						// bottom of the layer is used, and every unprotected top curve is shifted.
						double layerDistance = GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer();


						for (int i = 0; i < frameHostProfileCurveModel.TopCurves.Count; i++)
						{
							if (changeProtector.IsCurveProtectedSideCutOutCurve(frameHostProfileCurveModel.TopCurves[i]) == false)
							{
								Curve curve = frameHostProfileCurveModel.TopCurves[i];

								XYZ vector = curve.GetVectorOfCurve();
								double distance = layerDistance * Math
										 .Tan(BeamCreator.GetAnglePerpendicularyWithGround(Frame.CommonWallFrameInfo.FrameV, vector, true));
								// Perpendicular vector.
								XYZ ver = vector.CrossProduct(DatumPlane.Normal);
								frameHostProfileCurveModel.TopCurves[i] = curve.CreateTransformed(
									 Transform.CreateTranslation(ver * distance));
							}

						}
						CloseLines(frameHostProfileCurveModel.TopCurves, bal);
					}
				}
			}
			catch
			{

			}
			try
			{
				// The side curves are rejoined only when top or bottom curves moved; each side
				// curve is first oriented along BottomToTop so CloseTwoLines trims the right ends.
				if (topChanged || bottomChanged)
				{

					Curve leftP =
						 frameHostProfileCurveModel.LeftSideCurves
							 .FirstOrDefault();
					Curve rightP = frameHostProfileCurveModel.RightSideCurves
						 .FirstOrDefault();
					if (leftP != null)
					{
						if (!leftP.GetVectorOfCurve().IsVectorsEqual(DatumPlane.BottomToTop))
						{
							leftP = leftP.ReverseCurve();
						}
						if (topChanged && left)
						{

							Curve top = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
							if (top != null)
							{
								// firstOnRight false keeps the side curve from its start up to the
								// corner, and the first top curve runs from the corner to its end.
								CloseTwoLines(leftP, top, out Line line1, out Line line2, firstOnRight: false);
								if (line1 != null && line2 != null)
								{
									frameHostProfileCurveModel.LeftSideCurves[0] = line1;
									frameHostProfileCurveModel.TopCurves[0] = line2;
								}
							}
						}
						if (bottomChanged && leftB)
						{
							Curve bottomL = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();
							if (bottomL != null)
							{
								// firstOnRight true keeps the side curve from the corner to its
								// end, and the first bottom curve runs from the corner to its end.
								CloseTwoLines(leftP, bottomL, out Line line1, out Line line2, firstOnRight: true);
								if (line1 != null && line2 != null)
								{
									frameHostProfileCurveModel.LeftSideCurves[0] = line1;
									frameHostProfileCurveModel.BottomCurves[0] = line2;
								}
							}
						}
					}
					else
					{
						// Without a left side curve, the first top and bottom curves are joined to
						// each other directly.
						Curve topL = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
						Curve bottomL = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();
						if (bottomL != null && topL != null)
						{
							CloseTwoLines(topL, bottomL, out Line line1, out Line line2, firstOnRight: true);
							if (line1 != null && line2 != null)
							{
								frameHostProfileCurveModel.TopCurves[0] = line1;
								frameHostProfileCurveModel.BottomCurves[0] = line2;
							}
						}
					}

					if (rightP != null)
					{
						if (!rightP.GetVectorOfCurve().IsVectorsEqual(DatumPlane.BottomToTop))
						{
							rightP = rightP.ReverseCurve();
						}
						Curve top = frameHostProfileCurveModel.TopCurves.LastOrDefault();
						if (topChanged && right)
						{


							if (top != null)
							{
								// onRight true makes the last top curve run from its start to the
								// corner, meeting the right side curve.
								CloseTwoLines(rightP, top, out Line line1, out Line line2, onRight: true);
								if (line1 != null && line2 != null)
								{
									frameHostProfileCurveModel.RightSideCurves[0] = line1;
									frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count - 1] = line2;
								}
							}
						}
						if (bottomChanged && rightB)
						{
							Curve bottomR = frameHostProfileCurveModel.BottomCurves.LastOrDefault();
							if (bottomR != null)
							{
								CloseTwoLines(rightP, bottomR, out Line line1, out Line line2, onRight: true, firstOnRight: true);
								if (line1 != null && line2 != null)
								{
									frameHostProfileCurveModel.RightSideCurves[0] = line1;
									frameHostProfileCurveModel.BottomCurves[frameHostProfileCurveModel.BottomCurves.Count - 1] = line2;
								}
							}
						}
					}
					else
					{
						// Without a right side curve, the last top and last bottom curves are
						// joined to each other directly.
						Curve topL = frameHostProfileCurveModel.TopCurves.LastOrDefault();
						Curve bottomL = frameHostProfileCurveModel.BottomCurves.LastOrDefault();
						if (bottomL != null && topL != null)
						{
							CloseTwoLines(topL, bottomL, out Line line1, out Line line2, onRight: true);
							if (line1 != null && line2 != null)
							{
								frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count - 1] = line1;
								frameHostProfileCurveModel.BottomCurves[frameHostProfileCurveModel.BottomCurves.Count - 1] = line2;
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
		/// When framing follows the current layer profile the profile already lies on this layer,
		/// so the distance is 0; otherwise the frame measures it from the host's external side.
		/// </summary>
		private double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer()
		{
			if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
			{
				return 0;
			}
			return Frame.GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FrameHost);
		}
		/// <summary>
		/// In current-layer-profile mode this is minus half the layer width; for example width 0.4
		/// gives -0.2.
		/// </summary>
		private double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer()
		{
			if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
			{
				return -Frame.GetCurrentLayerWidth() / 2;
			}
			return Frame.GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FrameHost);
		}
		/// <summary>
		/// In current-layer-profile mode this is plus half the layer width; for example width 0.4
		/// gives 0.2.
		/// </summary>
		private double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer()
		{
			if (Frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile)
			{
				return Frame.GetCurrentLayerWidth() / 2;
			}
			return Frame.GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FrameHost);
		}

		/// <summary>
		/// Each pair of neighbours is trimmed to the intersection of their unbounded curves when
		/// they were connected, or when no matrix entry exists. Example: A (0,0)-(5,0) and B
		/// (4,1)-(9,6) meet at (3,0), giving A (0,0)-(3,0) and B (3,0)-(9,6).
		/// </summary>
		public static void CloseLines(List<Curve> list, List<ProfileCurvesJoins> areConnected)
		{
			try
			{
				for (int i = 0; i < list.Count - 1; i++)
				{
					XYZ curvesIntersection = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(list[i]), CurveUtils.MakeUnbound(list[i + 1]), null);
					if (curvesIntersection != null)
					{
						bool intersect = true;
						if (areConnected != null && areConnected.Count - 1 >= i)
						{
							intersect = areConnected[i].IsThisAndNextConnected;
						}
						if (intersect)
						{
							Line c1 = LineUtils.NewLineBound(CurveUtils.GetEndPoint(list[i], 0), curvesIntersection);
							Line c2 = LineUtils.NewLineBound(curvesIntersection, CurveUtils.GetEndPoint(list[i + 1], 1));
							// If a trimmed line cannot be built, the curve's other end point is
							// used instead.
							if (c1 == null)
							{
								c1 = LineUtils.NewLineBound(CurveUtils.GetEndPoint(list[i], 1), curvesIntersection);
							}
							if (c2 == null)
							{
								c2 = LineUtils.NewLineBound(curvesIntersection, CurveUtils.GetEndPoint(list[i + 1], 0));

							}
							// The replaced next curve is the one the following iteration
							// intersects, so the trims run through the list in order.
							list[i] = c1;
							list[i + 1] = c2;
						}
						else
						{
							// Ends that were not connected originally are cut or extended to their
							// stored vertical planes instead of meeting the neighbour.
							if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null)
							{
								list[i] = (list[i] as Line).TrimExtendLineEndPointToPlane(areConnected[i].OriginalEndPointVerticalPlane, 1, false);
							}

							if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null)
							{
								list[i] = (list[i] as Line).TrimExtendLineEndPointToPlane(areConnected[i].OriginalStartPointVerticalPlane, 0, false);
							}
						}
					}
					else
					{
						if (areConnected != null && areConnected.Count - 1 >= i)
						{
							bool intersect = areConnected[i].IsThisAndNextConnected;
							if (!intersect)
							{
								if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null)
								{
									list[i] = (list[i] as Line).TrimExtendLineEndPointToPlane(areConnected[i].OriginalEndPointVerticalPlane, 1, false);
								}

								if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null)
								{
									list[i] = (list[i] as Line).TrimExtendLineEndPointToPlane(areConnected[i].OriginalStartPointVerticalPlane, 0, false);
								}
							}
						}
					}
				}
				// After the loop, the last and then the first curve are trimmed to their outer
				// planes, because the loop never handles the outer ends.
				if (areConnected != null && areConnected.Any() && list.Any())
				{
					int i = list.Count - 1;
					CloseToPlanes(list, areConnected, i);
					if (i != 0)
					{
						CloseToPlanes(list, areConnected, 0);
					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Only runs when the matrix has an entry for index i; the start goes to the start plane if
		/// unjoined to the previous curve, the end to the end plane if unjoined to the next.
		/// </summary>
		private static void CloseToPlanes(List<Curve> list, List<ProfileCurvesJoins> areConnected, int i)
		{
			if ((areConnected.Count - 1) >= i)
			{
				if (!areConnected[i].IsThisAndPreviousConnected && areConnected[i].OriginalStartPointVerticalPlane != null)
				{
					list[i] = (list[i] as Line).TrimExtendLineEndPointToPlane(areConnected[i].OriginalStartPointVerticalPlane, 0, false);
				}
				if (!areConnected[i].IsThisAndNextConnected && areConnected[i].OriginalEndPointVerticalPlane != null)
				{

					list[i] = (list[i] as Line).TrimExtendLineEndPointToPlane(areConnected[i].OriginalEndPointVerticalPlane, 1, false);
				}
			}
		}

		/// <summary>
		///    This method close two lines by creating intersection.
		/// </summary>
		public static void CloseTwoLines(Curve c, Curve c1, out Line l, out Line l1, bool onRight = false, bool firstOnRight = false)
		{
			l = null;
			l1 = null;
			try
			{
				if (c != null && c1 != null)
				{
					XYZ curvesIntersection = IntersectionUtils.GetCurvesIntersectionPoint(CurveUtils.MakeUnbound(c), CurveUtils.MakeUnbound(c1), null);
					if (curvesIntersection != null)
					{
						if (firstOnRight)
						{
							l = LineUtils.NewLineBound(curvesIntersection, CurveUtils.GetEndPoint(c, 1));
						}
						else
						{
							l = LineUtils.NewLineBound(CurveUtils.GetEndPoint(c, 0), curvesIntersection);
						}
						if (onRight)
						{
							l1 = LineUtils.NewLineBound(CurveUtils.GetEndPoint(c1, 0), curvesIntersection);
						}
						else
						{
							l1 = LineUtils.NewLineBound(curvesIntersection, CurveUtils.GetEndPoint(c1, 1));
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Checks if host profile must be recalculated because of different offsets, plates not rotated by slope
		/// or because host is not a floor.
		/// </summary>

		public bool IsProfileRecalculationRequred(ProfileCurveModel frameHostProfileCurveModel)
		{
			// Non-floor hosts always need recalculation; floors need it only for differing sloped
			// offsets or plates not rotated by slope.
			bool result = IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(frameHostProfileCurveModel);

			if (result == false)
			{
				if (GLOBAL_STATE.FRAME_HOST_TYPE != WallFramingHosts.FLOOR)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Current method checks if there are difs offsets and due to that plte profile will be writen back to WallFramingHost.
		/// </summary>
		public bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(ProfileCurveModel frameHostProfileCurveModel)
		{
			// Delegates to the static version with this manager's frame.
			return IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(frameHostProfileCurveModel, Frame);
		}
		/// <summary>
		/// Current method checks if there are difs offsets and due to that plte profile will be writen back to WallFramingHost.
		/// </summary>
		public static bool IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(ProfileCurveModel frameHostProfileCurveModel
		 , TotalFrame frame)
		{
			// The offset check is tried first; the rotate-by-slope check runs only if it returns
			// false.
			bool result = IsProfileRecalcutationRequiedBecauseOfDifferentHorAndSlopedOffsets(frameHostProfileCurveModel
				 , frame);
			if (result == false)
			{
				result = IsProfileRecalculationRequiredBecauseOfTopBottomRotateBySlope(frame);
			}

			return result;
		}

		/// <summary>
		/// True as soon as either the top or the bottom plate is not rotated by slope.
		/// </summary>
		private static bool IsProfileRecalculationRequiredBecauseOfTopBottomRotateBySlope(TotalFrame frame)
		{
			bool rotateBySlopeTop = frame.IsTopRotateBySlope();
			bool rotateBySlopeBottom = frame.IsBottomRotateBySlope();
			return (rotateBySlopeTop == false || rotateBySlopeBottom == false);
		}

		/// <summary>
		/// Checked only with sloped top offsets enabled. For each of bottom and top, differing
		/// plain and sloped offsets require recalculation if the curves mix horizontal and sloped
		/// directions. On floors a single non-horizontal curve is enough. Errors give false.
		/// </summary>
		private static bool IsProfileRecalcutationRequiedBecauseOfDifferentHorAndSlopedOffsets(ProfileCurveModel frameHostProfileCurveModel, TotalFrame frame)
		{
			bool result = false;
			try
			{
				if (frame.CommonWallFrameInfo.ToolsSettings.EnableTopSlopedOffset)
				{
					try
					{
						if (!frame.GetBottomOffset(false).IsDoublesEqual(frame.GetBottomSlopedOffset()))
						{
							// Distinct on the "parallel to LeftToRight" flags gives 2 only when
							// both kinds exist, for example one horizontal and one sloped curve.
							if (frameHostProfileCurveModel.BottomCurves.Select(x => x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight)).Distinct().Count() > 1)
							{
								result = true;
							}

							if (GLOBAL_STATE.FRAME_HOST_TYPE == WallFramingHosts.FLOOR && result == false)
							{
								result = frameHostProfileCurveModel.BottomCurves.Any(x => !x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight));
							}
						}

						if (!frame.GetTopOffset(false).IsDoublesEqual(frame.GetTopSlopedOffset()))
						{

							if (frameHostProfileCurveModel.TopCurves.Select(x => x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight)).Distinct().Count() > 1)
							{
								result = true;
							}

							if (GLOBAL_STATE.FRAME_HOST_TYPE == WallFramingHosts.FLOOR && result == false)
							{
								result = frameHostProfileCurveModel.TopCurves.Any(x => !x.GetVectorOfCurve().IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight));
							}
						}
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
			return result;
		}

		/// <summary>
		/// This method creates stud spacing data depeding on frame. This data needed if spacing needs to be created 
		/// from frame host edge.
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		public FirsStudSpacingData GetFirstStudData(Document doc)
		{
			// Start and end half widths come from the side studs. Distances to connecting walls
			// are filled only when first-stud spacing is measured from the host edge, otherwise 0.
			FirsStudSpacingData coreData = new FirsStudSpacingData()
			{
				StartFirstStudHalfWidth = Frame.GetStartSideStudHalfWidth(doc),
				EndFirstStudHalfWidth = Frame.GetEndSideStudHalfWidth(doc),
				StartDistanceToConnectingWallsExterior = GetCoreStartDistanceToConnectingWallsExterior(),
				EndDistanceToConnectingWallsExterior = GetCoreEndDistanceToConnectingWallsExterior()
			};
			return coreData;
		}

		private double GetCoreStartDistanceToConnectingWallsExterior()
		{
			if (Frame.CommonWallFrameInfo.IsFirstStudSpacingFromHostEdge())
			{
				// Reads the core connection info, which is filled only for wall hosts.
				return WallConnectionInfo.CoreStartDistanceToConnectingWallsExterior.DistanceToConnectingWallExterior;
			}
			return 0;
		}

		private double GetCoreEndDistanceToConnectingWallsExterior()
		{
			if (Frame.CommonWallFrameInfo.IsFirstStudSpacingFromHostEdge())
			{
				return WallConnectionInfo.CoreEndDistanceToConnectingWallsExterior.DistanceToConnectingWallExterior;
			}
			return 0;
		}

		#endregion
		#endregion
	}
}
