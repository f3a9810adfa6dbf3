/*
 * Declares a test of whether placing on a given host side is allowed, plus two queries that each
 * return an XYZ.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Intersections.Validators;

public interface IPlaceOnHostSideValidator
{
    bool IsAllowedToPlaceOnHostSide(XYZ hostSide);
    XYZ GetConnectedElementFoundOnHostSide();
    XYZ GetVectorToConnectedElement();
}
