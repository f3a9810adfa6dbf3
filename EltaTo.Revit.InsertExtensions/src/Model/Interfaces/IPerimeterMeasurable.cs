/*
 * Exposes an object's perimeter as a sequence of Revit lines.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Model.Interfaces
{
    public interface IPerimeterMeasurable
    {
        IEnumerable<Line> GetPerimeterLines();
    }
}
