/*
 * Sets the cutting planes at the ends of top-plate segments across a frame. The left and right
 * segment groups are merged into one ordered run; the base class gives each joint a bisecting
 * miter, then a miter picked by plate type and, when the ridge settings call for top corner
 * ridges, stepped ridge planes are layered over that same list. The document is kept only to pass
 * to those later steps.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;

public class TopPlateEndPointsMiter : PlatesEndPointMiterBase
{
    private readonly Document _doc;

    public TopPlateEndPointsMiter( TotalFrame frame, Document doc ): base( frame )
    {
        _doc = doc;
    }

    /// <summary>
    /// Order matters: the basic end-to-end miters are set first, then the plate-type miter may
    /// override joints, then stepped ridge corners are applied last. Failures are swallowed.
    /// </summary>
    public void FillPlanes( LeftProfileSegmentGroup<TopProfileSegment> leftSegments,
        RightProfileSegmentGroup<TopProfileSegment> rightSegments, StudType plateType )
    {
        try
        {
            // One fallback flag is shared by all three steps, so they agree on which segments
            // rotate by slope.
            var fallbackRotateBySlope = _totalFrame.IsTopRotateBySlope();

            // The same list and segment objects are edited in turn by every step below.
            var segments = GetSegmentsInSequence( leftSegments, rightSegments );
            this.EndPointToEndPointMiter( segments, fallbackRotateBySlope );
            PlateMiterFactory.Create( _totalFrame, _doc, plateType ).Miter( segments, fallbackRotateBySlope );
            if ( _totalFrame.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges() )
            {
                // Stepped ridge planes use the top-plate ridge setting with the TopStud type.
                new MiterToSteppedRidge( _totalFrame, _totalFrame.DefaultFrameInfo.RidgeSettings.SteppedTopPlateRidge,
                    _doc, StudType.TopStud ).FillPlanesHorInPerpendicularToRidge( segments, fallbackRotateBySlope );
            }
        }
        catch
        {
            // ignored
        }
    }
}
