/*
 * Declares a step that maps a list of connection data to a new list, and supplies a function that
 * derives an XYZ from two lines, a point and a host.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories;

public interface IPlaceDetailOnConnectionSideWhenDoublePossition
{
    List<ConnectionData> Apply(List<ConnectionData> joins);
    Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider();
}
