/*
 * Finds which profile segment a point connects to by forwarding each lookup to
 * WallFramingManager.FindJoinsToProfile, along with a fixed left and right segment group, the
 * frame's bottom-to-top vector and the current extension distance. Every public lookup ends in
 * GetConnectedSegment, and the static factories build top or bottom helpers from a TotalFrame.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;

public class ConnectsToProfileHelper<T> where T : ProfileSegment
{
    private readonly LeftProfileSegmentGroup<T> _left;
    private readonly RightProfileSegmentGroup<T> _right;
    private readonly XYZ _bottomToTop;
    /// <summary>
    /// Left non-readonly so SetLengthenDistance can change it after construction; each lookup reads
    /// the value current at call time.
    /// </summary>
    private double _lengthenDist;

    public ConnectsToProfileHelper(LeftProfileSegmentGroup<T> left, RightProfileSegmentGroup<T> right, XYZ bottomToTop,
        double lengthenDist=0)
    {
        _left = left;
        _right = right;
        _bottomToTop = bottomToTop;
        // The initial distance goes through the setter, so construction and later changes share
        // one path.
        SetLengthenDistance(lengthenDist);
    }

    /// <summary>
    /// Sets the extension distance passed to FindJoinsToProfile, not a
    /// matching tolerance. It can be changed between lookups on the same instance.
    /// </summary>
    public void SetLengthenDistance(double lengthenDist)
    {
        _lengthenDist = lengthenDist;
    }
    
    public string GetConnectedSegmentUid(XYZ point)
    {
        // Discards the intersection point for callers that need only the identifier.
        return GetConnectedSegmentUid(point, out _);
    }


    public string GetConnectedSegmentUid(XYZ point, out XYZ intersectionPoint)
    {
        // Gives null instead of throwing when the lookup returns no segment, because of the
        // null-conditional access.
        return GetConnectedSegment(point, out intersectionPoint)?.UID;
    }
    
    public T GetConnectedSegment(XYZ point, out XYZ intersectionPoint)
    {
        return WallFramingManager.FindJoinsToProfile(point, _left, _right, _bottomToTop, out intersectionPoint,
            _lengthenDist);
    }



    public static ConnectsToProfileHelper<TopProfileSegment> GetTopFromFrame(TotalFrame frame,
        double lengthenDist = 0)
    {
        // Uses the same FrameV.BottomToTop vector as the bottom helper, so top and bottom lookups
        // share one direction.
        return new ConnectsToProfileHelper<TopProfileSegment>(frame.TopLeftProfileSegmentGroup,
            frame.TopRightProfileSegmentGroup, frame.CommonWallFrameInfo.FrameV.BottomToTop, lengthenDist);
    }
    
    
    /// <summary>
    /// Takes no extension distance, so bottom lookups start at zero until SetLengthenDistance is called.
    /// </summary>
    public static ConnectsToProfileHelper<BottomProfileSegment> GetBottomFromFrame(TotalFrame frame)
    {
        return new ConnectsToProfileHelper<BottomProfileSegment>(frame.BottomLeftProfileSegmentGroup,
            frame.BottomRightProfileSegmentGroup, frame.CommonWallFrameInfo.FrameV.BottomToTop);
    }
}
