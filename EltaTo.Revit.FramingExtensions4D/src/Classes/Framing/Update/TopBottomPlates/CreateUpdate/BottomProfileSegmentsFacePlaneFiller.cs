using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
/// <summary>
/// The plane of the face of a bottom plate that members above it stand on.
/// </summary>
public class BottomProfileSegmentsFacePlaneFiller
{
	private readonly TotalFrame _frame;

	public BottomProfileSegmentsFacePlaneFiller(TotalFrame frame)
	{
		_frame = frame;
	}

	/// <summary>
	/// The normal of the sloped host face the segment lies on, where it has one; otherwise the
	/// normal of the segment on the frame's plane. Either points up, into the frame.
	/// </summary>
	public XYZ GetNormal(BottomProfileSegment segment)
	{
		XYZ bottomToTop = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
		XYZ normal = segment.CurveFacePlane?.Plane?.Normal
			?? _frame.CommonWallFrameInfo.FrameV.Normal.CrossProduct(segment.ProfileCurve.GetVector()).Normalize();
		return normal.DotProduct(bottomToTop) < 0 ? normal.Negate() : normal;
	}
}
