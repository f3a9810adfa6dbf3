/*
 * Corrects the hand and facing flips of a detail placed at an LT join. Side rules only check the
 * hand against the connection direction. Height rules first regenerate and set the work plane flip
 * from the insertion, then check the hand and then the facing. A rule that is both side and height
 * runs the hand check twice. Each check regenerates before reading orientations and is skipped
 * when InsertDetailReferenceDirectionIsBuged returns true.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Intersections;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.SmartRotateFlip
{
    public class AdditionalFliperThenLTJoins : AdditionalFliperBase
    {
        public AdditionalFliperThenLTJoins(SDRule rule) : base(rule)
        {
        }

        public void FlipRotateIfNeeded(FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            // if LT join
            if (IsLtConnection(insertInfo))
            {
                //test flipskew and flipSideskew 
                if (Rule.IsSideRule())
                {
                    FlipRotateIfNeededSideFaces(detail, insertInfo, elementHost);
                }

                //test flip_top, flip_topSkew
                if (Rule.IsHeightRule())
                {
                    detail.Document.RegenerateDocument();
                    // The work plane flip is applied first; the two checks that follow regenerate
                    // before reading orientations, so they see its effect.
                    detail.IsWorkPlaneFlipped = insertInfo.Insertion.GetFlipWorkPlaneValue(detail, insertInfo.FaceSearchingLine);
                    FlipRotateIfNeededSideFaces(detail, insertInfo, elementHost);
                    FlipRotateIfNeededTopFaces(detail, insertInfo, elementHost);
                }
            }
        }

        private static bool IsLtConnection(InsertInfo insertInfo)
        {
            return (insertInfo.Insertion.HostConnectionEndData?.DirectionFromIntersectionToConnectedElement != null);
        }
        private void FlipRotateIfNeededSideFaces(FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            if ((detail != null) && IsLtConnection(insertInfo))
            {
                detail.Document.RegenerateDocument();
                var handDir = detail.HandOrientation;
                if (!insertInfo.InsertDetailReferenceDirectionIsBuged() && insertInfo.Insertion.HostConnectionEndData != null)
                {
                    // The connection direction comes from the main element's location line, taken
                    // as the vector from the end picked by ConnectedEndIndex.
                    var axis = ConnectionFinderByRule.GetMainElementLocationLineForConnectionAnalysis(elementHost);

                    var connectionDir = axis.GetVectorOfCurveFromEndPoint(insertInfo.Insertion.HostConnectionEndData.ConnectedEndIndex);
                    // Merge-ahead and merge-omni connections use the line's own direction instead
                    // of the end vector.
                    if (insertInfo.Insertion.HostConnectionEndData.ConnectionType == ConnectionDirection.MergeAhead
                        || insertInfo.Insertion.HostConnectionEndData.ConnectionType ==ConnectionDirection.MergeOmni)
                    {
                        connectionDir = axis.Direction;
                    }
                    // The hand is flipped only when it points opposite the connection direction
                    // under IsVectorsEqual, e.g. hand (-1,0,0) against connection (1,0,0); any
                    // other hand, including a perpendicular one, is left as it is.
                    if (handDir.IsVectorsEqual(connectionDir.Negate()))
                    {
                        FlipHand(detail);
                    }
                }
            }
        }

        private void FlipRotateIfNeededTopFaces(FamilyInstance detail, InsertInfo insertInfo,ElementHost elementHost)
        {
            if ((detail!=null) && IsLtConnection(insertInfo))
            {
                detail.Document.RegenerateDocument();
                var facingDir = detail.FacingOrientation;
                if (!insertInfo.InsertDetailReferenceDirectionIsBuged())
                {
                    // The facing is flipped when it does not point to the side of the direction
                    // toward the connected element, tested with zero tolerance.
                    if (insertInfo.Insertion.HostConnectionEndData?.DirectionFromIntersectionToConnectedElement != null &&
                                !facingDir.IsVectorPointingToSide(insertInfo.Insertion.HostConnectionEndData.DirectionFromIntersectionToConnectedElement, 0d))
                    {
                        FlipFacing(detail);
                    }
                }
            }
        }
    }
}
