/*
 * Works out, for each plate segment, how many sub-plates run uncut through an opening, and keeps
 * the uncut twin's beam list sized to match. The count comes from the segment's plate settings for
 * the stud type given at construction.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

public class UncutPlatesThroughOpeningSettings
{
	private readonly StudType _plateType;
	private readonly TotalFrame _frame;

	public UncutPlatesThroughOpeningSettings(TotalFrame frame, StudType plateType)
	{
		_frame = frame;
		_plateType = plateType;
	}

	/// <summary>
	/// Sub-numbers start at zero, so with a count of 2, plates 0 and 1 are uncut and plate 2 is
	/// not. A segment without an uncut twin never qualifies.
	/// </summary>
	public bool IsUncutByOpeningPlate(int plateSubNumber, ProfileSegment bottomSegment)
	{
		return bottomSegment.UnCutSegment != null && plateSubNumber < GetCountOfUncutPlatesThroughOpening(bottomSegment);

	}

	/// <summary>
	/// Any failure while reading the settings gives 0, so no plate is treated as uncut.
	/// </summary>
	private int GetCountOfUncutPlatesThroughOpening(ProfileSegment bottomSegment)
	{
		try
		{
			return PlateSegmentSeparateBlock.GetSegmentPlateSetting(bottomSegment, _frame, _plateType).Settings
				.CountOfUncutPlatesThroughOpening;
		}
		catch
		{
		}

		return 0;
	}

	/// <summary>
	/// Walks from the last beam back down to beamIndex and removes each one from the document;
	/// beams below beamIndex are kept.
	/// </summary>
	public void IfExistsDeleteUncutSegmentSubPlate(ProfileSegment segment, int beamIndex, Document doc)
	{
		try
		{
			if (segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
			{
				for (int i = segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1;
					 i >= beamIndex;
					 i--)
				{

					segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams[i].RemoveAll(doc);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Requires an uncut twin with a beam manager. It always leaves at least one beam, then adds
	/// empty beams until the count is reached; e.g. 1 existing beam and a count of 3 adds two.
	/// </summary>
	public void InitializeBottomUncut(ProfileSegment segment, Document doc)
	{
		if (segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count == 0)
		{
			segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
		}

		while (segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count <
			   GetCountOfUncutPlatesThroughOpening(segment))
		{
			segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
		}
	}
}
