/*
 * Keeps only candidate insertions whose face normal is parallel to their face searching line, as
 * IsParallel judges it with a tolerance of 0.0001. The host, rule and direction arguments are
 * ignored, and the LINQ filter is deferred until the result is enumerated.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.Validators
{
    public class FaceDirectionValidator : IInsertionValidator
    {
        public IEnumerable<InsertInfo> GetValidInsertions(ElementHostBase host, SDRule rule, XYZ faceSearchingDirection, 
            IEnumerable<InsertInfo> insertInfos)
        {
            return insertInfos.Where(ii => IsValidInsertion(ii));
        }

        public bool IsValidInsertion(InsertInfo insertInfo)
        {
            return insertInfo.InsertFace.GetNormal().IsParallel(insertInfo.FaceSearchingLine.Direction, 0.0001);
        }
    }
}
