/*
 * Declares the contract for placing details. Its overloads take a rule, point insertions (with or
 * without a search direction) or lines, and each returns insertion records of the matching kind.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Insertion.Validators;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using Location = EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace EltaTo.Revit.InsertExtensions.Insertion.Inserters;

public interface IDetailInserter
{
    IEnumerable<DetailInsertion> InsertDetails(SDRule rule);
    IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions);
    IEnumerable<PointDetailInsertion> InsertDetail(IEnumerable<PointDetailInsertion> detailInsertions, Location searchingDirection);
    IEnumerable<LineDetailInsertion> InsertDetail(IEnumerable<Line> lines);
    IEnumerable<LineDetailInsertion> InsertDetail(Line line, FamilySymbol familySymbol, IEnumerable<XYZ> faceSearchingDirections);
    /// <summary>
    /// Settable, so callers can swap the validator used for point insertions before inserting.
    /// </summary>
    IInsertionValidator PointInsertionValidator { get; set; }
}
