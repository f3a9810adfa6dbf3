/*
 * Declares a filter that takes a host, a rule, a face search direction and candidate insert infos,
 * and returns the insert infos judged valid.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DTOs;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Insertion.Validators;

public interface IInsertionValidator
{
    IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, IEnumerable<InsertInfo> insertInfos);
}
