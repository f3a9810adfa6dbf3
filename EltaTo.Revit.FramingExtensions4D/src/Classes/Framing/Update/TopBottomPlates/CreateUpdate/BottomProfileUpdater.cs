/*
 * Brings the bottom plate or bottom pad segments of a frame in line with a freshly computed bottom
 * profile model, then rebuilds the framing beams on each segment. UpdateBottomSegments runs the
 * sequence. It refreshes the profile side data and, when allowed, updates the ridge profile nodes.
 * It then applies offsets to the needed model, adds uncut and temporary split data, and copies the
 * needed model into the current one. Next it computes the plate splits, resizes the segment lists,
 * miters the plate ends, and rebuilds the left segments and then the right. The plate-versus-pad
 * choice is held in two places: the constructor fixes _studType, while each update call sets
 * _isBottomPlate.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
public class BottomProfileUpdater
{
	private readonly TotalFrame _frame;
	private readonly WallFramingManager _frameManager;
	private readonly FramingHost _frameHost;
	/// <summary>
	/// Split lists supplied by the caller. Of the T-join splits, only those not flagged as T-join
	/// with gap reach plate splitting; the plate splits are passed on as given.
	/// </summary>
	public List<SegmentSplitInfo> _neededTJoinSplits;
	public List<SegmentSplitInfo> _neededTopBottomPlateSplits;
	/// <summary>
	/// Replaced on every UpdateBottomSegments call, so GetBottomPadSideWidth reports data from the
	/// latest update, or from the constructor before any update.
	/// </summary>
	public ProfileSideData _profileSideData;
	private readonly List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
	/// <summary>
	/// Per-call flag set by UpdateBottomSegments; it stays true until the first call sets it.
	/// </summary>
	private bool _isBottomPlate = true;

	private readonly Func<bool, ProfileSegment, double> _setMostLeftandRightFlangeCallback;
	private FrameVectors _frameVectors;
	/// <summary>
	/// Fixed for the lifetime of the instance: BottomStud, unless the constructor is told it serves
	/// a bottom pad.
	/// </summary>
	private readonly StudType _studType = StudType.BottomStud;

	public BottomProfileUpdater(TotalFrame frame, WallFramingManager frameManager,
		List<OrientedXYZBox> openingBoxes,
		List<SegmentSplitInfo> neededTJoinSplits,
		List<SegmentSplitInfo> neededTopBottomPlateSplits,
		Func<bool, ProfileSegment, double> setMostLeftandRightFlangeCallback,
		bool isBottomPad)
	{
		_frame = frame;
		_frameManager = frameManager;
		_frameHost = _frameManager.FrameHost;
		_openingBoxes = openingBoxes;

		_neededTJoinSplits = neededTJoinSplits;
		_neededTopBottomPlateSplits = neededTopBottomPlateSplits;
		_setMostLeftandRightFlangeCallback = setMostLeftandRightFlangeCallback;

		_frameVectors = frameManager.FrameHost.Fv;

		_profileSideData = TmpProfileSideDataUtils.GetProfileSideData(frame, isBottomPad);
		// Only the pad case sets the stud type here; otherwise the field keeps the bottom plate's.
		if (isBottomPad != false)
		{
			_studType = StudType.BottomPad;
		}
	}

	public void UpdateBottomSegments(BottomProfileModel current, BottomProfileModel neededBottomProfileModel,
		bool addStartEndOffset = false, bool canChangeProfileNodes = false,
		bool calledFromCreateFrame = false, bool isBottomPlate = true, bool isFinalRoundOfUpdate = true)
	{
		try
		{
			_isBottomPlate = isBottomPlate;
			// Vectors are re-read from the host on each call, so the offsets below use the host's
			// current orientation.
			_frameVectors = _frameHost.Fv;

			// In the pad case, profile nodes may always change, whatever the caller passed.
			if (_isBottomPlate != true)
			{
				canChangeProfileNodes = true;
			}

			// The side data is looked up with the pad flag set to the inverse of isBottomPlate,
			// and its pad offset is then refreshed for this frame.
			_profileSideData =
				TmpProfileSideDataUtils.RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(
					TmpProfileSideDataUtils.GetProfileSideData(_frame, _isBottomPlate != true), null, _frame);

			// When neither segment group exists, the call does nothing.
			if (current.LeftSegmentGroup != null || current.RightSegmentGroup != null)
			{
				var recreated = BottomProfileModelUtils.RecreateAllBottom(current, neededBottomProfileModel);
				// Ridge nodes are updated only for a bottom plate, and only when nodes may change
				// or the model was just recreated. UPDATE_RIDGE_BEAMS is switched off for this
				// step and back on afterwards.
				if ((canChangeProfileNodes || recreated) && _isBottomPlate != false)
				{
					FramingUpdater.UPDATE_RIDGE_BEAMS = false;
					var updater = new BottomRidgeUpdater(_frameManager, _openingBoxes);
					updater.UpdateProfileNodes(_frame.BottomProfileNodes, neededBottomProfileModel.ProfileNodes);
					FramingUpdater.UPDATE_RIDGE_BEAMS = true;
				}

				// Offsets are applied to the needed model before it is copied into the current
				// one.
				ApplyOffsets(neededBottomProfileModel, addStartEndOffset, _profileSideData.RotateBySlope);

				// The uncut flag is true when the plate settings ask for at least one uncut plate
				// through an opening.
				var uncutNodesProvider = new UncutPlateUpdater(_frameHost.Document, _frameHost.Fv,
					_frame.GetTopPlateRotateBySlope(_studType).Settings.CountOfUncutPlatesThroughOpening > 0);

				uncutNodesProvider.UpdateUnCutNodes(neededBottomProfileModel, current, _isBottomPlate);

				// Temporary split beams are placed on each segment's insert curve, using the
				// first-beam-bottom line type.
				var curveRotator = new BottomProfileInsertLineCalculator(_frameManager, 0);
				var splitUpdater = new PlateSplitUpdater(_frame, _studType,
					segment => (curveRotator.GetBottomSegmentInsertCurve2(
						segment, PlateInsertLineType.FirstBeamBottom)));

				splitUpdater.AddTempFramingBeamsForSplit(neededBottomProfileModel, calledFromCreateFrame);

				BottomProfileModelUtils.UpdateBottomProfileFromNeeded(current, neededBottomProfileModel, canChangeProfileNodes, recreated);

				// Uncut nodes and the copy from the needed model run a second time, now that the
				// temporary split beams exist and the first copy is done.
				uncutNodesProvider.UpdateUnCutNodes(neededBottomProfileModel, current, _isBottomPlate);
				BottomProfileModelUtils.UpdateBottomProfileFromNeeded(current, neededBottomProfileModel, canChangeProfileNodes, recreated);

				var splits =
					GetTJoinSplitsForTopBottomPlateSplitting();
				// Splits are computed on the current model once it holds the needed geometry. The
				// two zero arguments are passed as given.
				SplitPlateUtilities.CalculateSplits(_frameHost.Document, current, splits, _neededTopBottomPlateSplits,
					0, 0, _frame, _studType);

				// After splitting, each side's segment list is resized to the needed count, and
				// every segment takes the needed data at the same index.
				var sync = new PlateSegmentSyncWithNeeded(_frameHost.Document, canChangeProfileNodes);
				sync.Sync(current?.LeftSegmentGroup?.Segments, neededBottomProfileModel?.LeftSegmentGroup?.Segments);
				sync.Sync(current?.RightSegmentGroup?.Segments, neededBottomProfileModel?.RightSegmentGroup?.Segments);

				// End planes are filled using the stud type from the per-call flag, not from
				// _studType.
				new BottomPlateEndPointMiter(_frame, _frameHost.Document).FillPlanes(current?.LeftSegmentGroup, current?.RightSegmentGroup, GetPlateStudType());

				// UpdatingLeft is true only while the left segments are rebuilt, and the right
				// group is updated with it false. If an exception occurs anywhere in this block,
				// the catch ends the call and later steps do not run.
				FramingUpdater.UpdatingLeft = (true);
				if (current.LeftSegmentGroup != null)
				{
					UpdateSegments(current.LeftSegmentGroup.Segments);
				}
				FramingUpdater.UpdatingLeft = (false);

				UpdateSegments(current.RightSegmentGroup.Segments);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Maps the per-call flag: true gives BottomStud, false gives BottomPad.
	/// </summary>
	private StudType GetPlateStudType()
	{

		if (_isBottomPlate)
		{
			return StudType.BottomStud;
		}

		return StudType.BottomPad;
	}

	/// <summary>
	/// Prepares the needed model. Inner offsets are always applied. When addStartEndOffset is set,
	/// it also applies miters from the tool parameters, slope triangles at the first and last side
	/// segments, and the frame end offsets. Shortening to the side runs last. An exception stops
	/// the remaining steps, including the shortening.
	/// </summary>
	public void ApplyOffsets(
		BottomProfileModel neededBottomProfileModel, bool addStartEndOffset, bool rotateBySlope)
	{
		try
		{
			BottomProfileModelUtils.UpdateTopBottomInnerOffset(neededBottomProfileModel, _frameManager, _frameVectors.LeftToRight);
			if (addStartEndOffset)
			{
				MitterByParameters.FillMiterByParameterValues(_frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop,
					_frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges(),
					0, _setMostLeftandRightFlangeCallback, _frame, rotateBySlope,
					neededBottomProfileModel?.LeftSegmentGroup?.Segments,
					neededBottomProfileModel?.RightSegmentGroup?.Segments, true,
					_frame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value,
					_frame.CommonWallFrameInfo.ToolsSettings.ApplyMitterOffToWallToolMitterTopBottomPlates);

				WallFramingManager.SetSlopeBottomTriangle(_frame.SideSegments.First(), _frameHost.Document,
					_frame, _frameManager.NeededTopProfileModel, neededBottomProfileModel, _frameHost.Fv);

				WallFramingManager.SetSlopeBottomTriangle(_frame.SideSegments.Last(), _frameHost.Document,
					_frame, _frameManager.NeededTopProfileModel, neededBottomProfileModel, _frameHost.Fv);
				if (addStartEndOffset)
				{
					ApplyFrameEndsOffset(_frame, neededBottomProfileModel.LeftSegmentGroup, neededBottomProfileModel.RightSegmentGroup);
				}
			}

			ShorthenToSide(neededBottomProfileModel);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Acts only when the global setting that runs plates to the middle of the side is on;
	/// otherwise the model is left unchanged.
	/// </summary>
	public void ShorthenToSide(BottomProfileModel neededBottomProfileModel)
	{
		if (GLOBAL_SETTINGS.TOP_BOTTOM_PLATES_TO_MIDDLE_OF_SIDE)
		{
			WallFramingManager.ShortenBottomToSide(_frameManager.FrameHost.Document,
				_frameManager.FrameHostProfile,
				neededBottomProfileModel, _frameManager.NeededTopProfileModel,
				_frame, _frameManager);
		}
	}

	/// <summary>
	/// Trims the segment nearest each frame end against a plane at that end, and does the same for
	/// that segment's uncut twin.
	/// </summary>
	public void ApplyFrameEndsOffset(TotalFrame frame, LeftProfileSegmentGroup<BottomProfileSegment> leftSegmentGroup,
		RightProfileSegmentGroup<BottomProfileSegment> rightSegmentGroup)
	{
		try
		{
			// hasOpenings is true when the two groups hold exactly one segment between them, e.g.
			// left 1 and right 0; in that case only the left end is offset. A null group gives a
			// null count, which does not equal 1 or 0.
			bool hasOpenings = leftSegmentGroup?.Segments?.Count == 1 && rightSegmentGroup?.Segments?.Count == 0 ||
			                   leftSegmentGroup?.Segments?.Count == 0 && rightSegmentGroup?.Segments?.Count == 1;
			_frameManager.GetFrameStartEndPointSimple(frame, frame.CommonWallFrameInfo.FrameV.LeftToRight, out var point1, out var point2);
			try
			{
				// The left plane has the LeftToRight normal at the start point. The closest
				// segment from either group is trimmed, unless a corner opening cuts the left-most
				// plate.
				var plane1 = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, point1);
				var bottomSegment1 =
					ProfileSegmentUtils.GetSegmentClosestToPlane(plane1, leftSegmentGroup.Segments, rightSegmentGroup.Segments) as BottomProfileSegment;
				if (bottomSegment1 != null &&
				    !SideCutOutOpeningManager.IsMostLeftTopBottomProfileCutByCornerOpening(bottomSegment1))
				{
					CommonPlateUtils.ApplyFrameEndsOffset(bottomSegment1, bottomSegment1.ProfileCurve.GetCurve(),
						FrameSide.Left, plane1, hasOpenings, _frameVectors.LeftToRight, _frame);

					if (bottomSegment1.UnCutSegment != null)
					{
						try
						{
							CommonPlateUtils.ApplyFrameEndsOffset(bottomSegment1.UnCutSegment, bottomSegment1.UnCutSegment.ProfileCurve.GetCurve(),
								 FrameSide.Left, plane1, hasOpenings, _frameVectors.LeftToRight, _frame);
						}
						catch
						{
						}
					}
				}
			}
			catch
			{
			}

			// The right end runs in its own try block, so a failure at the left end does not stop
			// it.
			try
			{
				if (hasOpenings == false)
				{
					// The right plane uses the reversed LeftToRight vector at the end point, so
					// its normal is opposite to the left plane's.
					var plane2 = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), point2);
					var bottomSegment2 =
						ProfileSegmentUtils.GetSegmentClosestToPlane(plane2, leftSegmentGroup.Segments, rightSegmentGroup.Segments) as BottomProfileSegment;
					if (bottomSegment2 != null &
					    !SideCutOutOpeningManager.IsMostRightTopBottomProfileCutByCornerOpening(bottomSegment2))

					{
						CommonPlateUtils.ApplyFrameEndsOffset(bottomSegment2, bottomSegment2.ProfileCurve.GetCurve(),
							 FrameSide.Right, plane2, hasOpenings, _frameVectors.LeftToRight, _frame);


						if (bottomSegment2.UnCutSegment != null)
						{
							try
							{
								CommonPlateUtils.ApplyFrameEndsOffset(bottomSegment2.UnCutSegment, bottomSegment2.UnCutSegment.ProfileCurve.GetCurve(),
									 FrameSide.Right, plane2, hasOpenings, _frameVectors.LeftToRight, _frame);
							}
							catch
							{ }
						}
					}
				}
			}
			catch
			{
			}
		}
		catch
		{ }
	}

	private void UpdateSegments(List<BottomProfileSegment> toUpdateSegmentGroup)
	{
		foreach (var segment in toUpdateSegmentGroup)
		{
			UpdateBottom(segment);
		}
	}

	/// <summary>
	/// A null segment is skipped. A segment that fails TopProfileIsValid has every beam removed; a
	/// valid one is rebuilt by the bottom plate updater for this instance's stud type.
	/// </summary>
	private void UpdateBottom(BottomProfileSegment bottomSegment)
	{
		try
		{
			if (bottomSegment == null)
			{
				return;
			}

			if (FullTopBottomProfileUpdaterBase.TopProfileIsValid(bottomSegment,
				    _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop,
				    _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges()))
			{
				UpdateBottomCustom(bottomSegment);
				return;
			}

			bottomSegment.ProfileCurve.RemoveAllBeams(_frameHost.Document);
		}
		catch
		{
		}
	}

	private void UpdateBottomCustom(ProfileSegment bottomSegment)
	{
		try
		{
			BottomPlateUpdater.GetUpdater(_frameManager, _studType).Update(bottomSegment);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Keeps every T-join split except those whose gap setting reads true.
	/// </summary>
	private List<SegmentSplitInfo> GetTJoinSplitsForTopBottomPlateSplitting()
	{
		return _neededTJoinSplits.FindAll(tjoin =>
			 tjoin.GetSettingBool(SettingsConstants.SplitReasonIsTJoinWithGap) != true);
	}

	/// <summary>
	/// Side width from the most recently loaded profile side data.
	/// </summary>
	internal double GetBottomPadSideWidth()
	{
		return _profileSideData.SideWidth;
	}
}
