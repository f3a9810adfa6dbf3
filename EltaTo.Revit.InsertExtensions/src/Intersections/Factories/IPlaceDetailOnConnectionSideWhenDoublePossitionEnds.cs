/*
 * Declares the ends variant of the same contract: a list-to-list step over connection data, plus a
 * provider that derives an XYZ from two lines, a point and a host.
 */
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
    public interface IPlaceDetailOnConnectionSideWhenDoublePossitionEnds
    {
        List<ConnectionData> Apply(List<ConnectionData> joins);
        Func<Line, Line, XYZ, ElementHost, XYZ> GetDirectionProvider();
    }
}
