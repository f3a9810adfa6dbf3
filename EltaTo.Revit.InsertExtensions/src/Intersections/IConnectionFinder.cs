/*
 * Declares lookups that, for a given connection direction, return connected elements as connection
 * data and connection ends as end connection data.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.DataObjects;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Intersections;

public interface IConnectionFinder
{
    IEnumerable<ConnectionData> GetConnectedElements(ConnectionDirection connectionDirection);
    IEnumerable<EndConnectionData> GetConnectionEnds(ConnectionDirection connectionDirection);
}
