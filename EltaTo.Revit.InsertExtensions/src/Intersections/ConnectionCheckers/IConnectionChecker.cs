/*
 * Declares checks of whether a main line connects to another line or to a point, plus unjoined
 * variants that also take the other element or its host.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.ConnectionCheckers
{
    public interface IConnectionChecker
    {
        bool HasConnection(Line mainLine, Line otherLine);
        bool HasConnection(Line mainLine, XYZ point);
        bool HasConnectionUnjoined(Line mainLine, Line otherLine, Element otherElement);
        bool HasConnectionUnjoined(Line mainLine, Line otherLine, ElementHost otherElementHost);
    }
}
