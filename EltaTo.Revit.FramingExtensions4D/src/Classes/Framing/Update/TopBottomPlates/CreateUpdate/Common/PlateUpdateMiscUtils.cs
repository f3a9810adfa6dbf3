/*
 * Sets the left and right side flags on a plate beam. The overload that takes a segment first lets
 * the curve-matching overload clear one flag. It then regenerates the document and sets either
 * flag to true where the segment's start or end is cut by an opening. A cut end therefore wins
 * over a flag cleared by the curve match.
 */
using EltaTo.Geometry;
using System.Runtime.Versioning;
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;

[SupportedOSPlatform("windows")]
public static class PlateUpdateMiscUtils
{
	public static void SetLeftRightParameter(Element beam, ProfileSegment segment, Curve unCutLine = null, FramingBeam splitFramingBeam = null)
	{
		SetLeftRightParameter(beam, unCutLine, splitFramingBeam);
		try
		{

			DocumentRefreshUtils.RegenerateDocument(beam.Document);

			if (segment.StartIsCuttedByOpening)
			{
				beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
			}
			if (segment.EndIsCuttedByOpening)
			{
				beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
			}
		}
		catch
		{

		}
	}

	/// <summary>
	/// Acts only when the beam, uncut line and split beam are all present. A shared start point
	/// clears RIGHT_SIDE; otherwise, a shared end point clears LEFT_SIDE.
	/// </summary>
	public static void SetLeftRightParameter(Element beam, Curve unCutLine,
		FramingBeam splitFramingBeam)
	{
		try
		{
			if (beam != null && unCutLine != null && splitFramingBeam != null)
			{
				var curveBeam = splitFramingBeam.LocationCurve.GetLine();
				var startPoint = unCutLine.GetEndPoint(0);
				var endPoint = unCutLine.GetEndPoint(1);
				if (startPoint.IsTwoPointsEqual(curveBeam.GetEndPoint(0)))
				{
					beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
				}
				else if (endPoint.IsTwoPointsEqual(curveBeam.GetEndPoint(1)))
				{
					beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
				}
			}
		}
		catch
		{
		}
	}

}
