/*
 * Adjusts a placed free-placement detail according to its rule. For side or height rules it
 * regenerates the document and sets the work-plane flip from the insertion. It then flips the hand
 * when the hand does not point to the side of the host's length direction.
 */
using Autodesk.Revit.DB;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.SmartRotateFlip
{
    public class AdditionalFliperFreePlacement : AdditionalFliperBase
    {
        public AdditionalFliperFreePlacement(SDRule rule)
            : base(rule)
        {
        }

        public void FlipRotateIfNeeded(FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            if (Rule.IsSideRule() || Rule.IsHeightRule())
            {
                FlipWorkPlane(detail, insertInfo);
            }

            if (Rule.IsSideRule())
            {
                FlipRotateHandToPointToLengthDirection(detail, insertInfo, elementHost);
            }

            if (Rule.IsHeightRule())
            {
                FlipRotateHandToPointToLengthDirection(detail, insertInfo, elementHost);
            }
        }

        private static void FlipWorkPlane(FamilyInstance detail, InsertInfo insertInfo)
        {
            DocumentRefreshUtils.RegenerateDocument(detail.Document);
            detail.IsWorkPlaneFlipped = insertInfo.Insertion.GetFlipWorkPlaneValue(detail, insertInfo.FaceSearchingLine);
        }

        private void FlipRotateHandToPointToLengthDirection(FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            if (detail != null)
            {
                // Regenerating makes HandOrientation reflect the work-plane flip just set.
                DocumentRefreshUtils.RegenerateDocument(detail.Document);

                XYZ xyz = detail.HandOrientation;

                // A tolerance of 0 is passed. No flip is made when the insert info reports its
                // reference direction as bugged.
                if (!insertInfo.InsertDetailReferenceDirectionIsBuged() && !xyz.IsVectorPointingToSide(elementHost.LengthCurve.Direction, 0d))
                {
                    FlipHand(detail);
                }
            }
        }
    }
}
