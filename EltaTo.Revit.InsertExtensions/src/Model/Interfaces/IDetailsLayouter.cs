/*
 * Declares operations that turn a layout line, optionally paired with an array line, into point
 * insertions, lines or detail layouts. The face variant also takes a search direction.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Model.Interfaces;

/// <summary>
/// Layouts details on lines and arrays of that lines.
/// </summary>

public interface IDetailsLayouter
{
    IEnumerable<PointDetailInsertion> LayoutPoints(Line layoutLine, Line arrayLine);
    IEnumerable<Line> LayoutLines(Line layoutLine, Line arrayLine);
    IEnumerable<DetailsLayout> GetDetailLayouts(Line layoutLine);
    IEnumerable<PointDetailInsertion> LayoutPointsOnFace(Line locationLine, Line arrayLine, Location searchingDirection);

}
