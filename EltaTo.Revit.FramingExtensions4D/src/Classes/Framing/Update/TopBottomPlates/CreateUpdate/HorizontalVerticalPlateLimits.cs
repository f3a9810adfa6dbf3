/*
 * Holds two flags per plate type that limit plates to sloped runs or to horizontal runs, plus
 * length checks that decide whether a plate segment is kept. Instances come only from Create,
 * which copies the pair of flags matching the stud type from the tool settings.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Services;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
public class HorizontalVerticalPlateLimits
{
	private readonly TotalFrame _frame;
	public bool AllowOnlyOnSloped { get; set; }
	public bool AllowOnlyOnHorizontal { get; set; }
	private HorizontalVerticalPlateLimits(TotalFrame frame)
	{
		_frame = frame;
	}

	public static HorizontalVerticalPlateLimits Create(TotalFrame frame, StudType studType)
	{
		return Create(frame?.CommonWallFrameInfo?.ToolsSettings, studType, frame);
	}

	public static HorizontalVerticalPlateLimits Create(DataClasses.DefaultConfig.ViewModel.ToolSettings toolSettings, StudType studType,
		TotalFrame frame = null)
	{
		var result = new HorizontalVerticalPlateLimits(frame);
		// Only the four plate types are mapped; any other stud type leaves both flags false.
		if (studType == StudType.BottomStud)
		{
			result.AllowOnlyOnSloped = toolSettings.BottomPlateAllowOnlyOnSloped;
			result.AllowOnlyOnHorizontal = toolSettings.BottomPlateAllowOnlyOnHorizontal;
		}
		else if (studType == StudType.BottomPad)
		{
			result.AllowOnlyOnSloped = toolSettings.BottomPadAllowOnlyOnSloped;
			result.AllowOnlyOnHorizontal = toolSettings.BottomPadAllowOnlyOnHorizontal;
		}
		else if (studType == StudType.TopStud)
		{
			result.AllowOnlyOnSloped = toolSettings.TopPlateAllowOnlyOnSloped;
			result.AllowOnlyOnHorizontal = toolSettings.TopPlateAllowOnlyOnHorizontal;
		}
		else if (studType == StudType.TopCover)
		{
			result.AllowOnlyOnSloped = toolSettings.TopCoverAllowOnlySloped;
			result.AllowOnlyOnHorizontal = toolSettings.TopCoverAllowOnlyOnHorizontal;

		}

		return result;
	}

	/// <summary>
	/// A beam for which the delete service returns true is rejected before any length test.
	/// </summary>
	public bool IsSegmentAllowed(FramingBeam fb, Curve insertCurve)
	{
		if (DeleteStudService.DeleteStudIfHasDeleteSetting(fb, GLOBAL_SETTINGS.DocumentStatic))
		{
			return false;
		}
		return IsSegmentAllowed(insertCurve);
	}

	/// <summary>
	/// Rejects vertical curves shorter than the allowed minimum, and any curve no longer than the
	/// minimal distance. That distance is read for BottomStud whatever the plate type. An exception
	/// during the checks leaves the segment allowed.
	/// </summary>
	public bool IsSegmentAllowed(Curve insertCurve)
	{
		try
		{
			if (FullTopBottomProfileUpdaterBase.IfVerticalAndLengthIsLessThenMinAllowed(_frame, insertCurve))
			{
				return false;
			}

			var minLength =
				_frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.BottomStud);

			if (DoubleUtilities.IsLessOrEqual(insertCurve.Length, minLength))
			{
				return false;
			}
		}
		catch
		{
		}
		return true;
	}

	/// <summary>
	/// True when exactly one flag is set: sloped-only or horizontal-only limits the plate, while
	/// both flags or neither do not.
	/// </summary>
	public bool IsLimitedByObsoleteSlopedNonSlopedSettings()
	{
		return !(AllowOnlyOnSloped && AllowOnlyOnHorizontal || !AllowOnlyOnSloped && !AllowOnlyOnHorizontal);
	}
}
