/*
 * Declares checks of whether two lines connect at a given end point, with a variant that also
 * takes the element host for unjoined elements.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers;

public interface IButtConnectionChecker
{
    bool HasConnection(Line mainLine, Line otherLine, XYZ endPoint);
    bool HasConnectionForUnjoined(Line mainLine, Line otherLine, XYZ endPoint, ElementHost elementHost);
}
