/*
 * Records whether a profile curve joins its neighbours, and the vertical planes at its original
 * end points.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing {

  public class ProfileCurvesJoins {
    public bool IsThisAndNextConnected;
    public bool IsThisAndPreviousConnected;
    public Plane OriginalStartPointVerticalPlane;
    public Plane OriginalEndPointVerticalPlane;
  }
}
