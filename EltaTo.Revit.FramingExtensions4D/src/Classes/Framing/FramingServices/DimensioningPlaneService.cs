using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Opens the plane a frame is laid on for dimensioning.
/// </summary>
public static class DimensioningPlaneService
{
    /// <summary>
    /// The plane of the first frame of the selected host (of the selected member's host), the
    /// middle of its framed layer, becomes the work plane of the active view, so that what is
    /// drawn and dimensioned in the view lies on the frame. Cancelled when no frame is selected or
    /// picked.
    /// </summary>
    public static Result OpenDimensioningPlane(UIDocument uiDoc)
    {
        var hostAndFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc).FirstOrDefault();
        if (hostAndFrames == null || uiDoc.ActiveView == null)
        {
            return Result.Cancelled;
        }

        var plane = WallFramingManager.GetFrameManager(hostAndFrames.FrameHost, hostAndFrames.Frames[0]).DatumPlane.FramePlane;
        uiDoc.ActiveView.SketchPlane = SketchPlane.Create(uiDoc.Document, plane);
        return Result.Succeeded;
    }
}
