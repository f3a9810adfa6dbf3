/*
 * Corrects the hand flip of a detail placed at a butt join, handling only insertions whose end
 * connection data reports a butt join. Side and height rules both run the same hand check, so a
 * rule that is both runs it twice. The check regenerates first and flips the hand when it does not
 * point to the side of the direction toward the connected element.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.ElementUtils;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.SmartRotateFlip
{
    public class AdditionalFliperThenLtButtJoins : AdditionalFliperBase
    {
        public AdditionalFliperThenLtButtJoins(SDRule rule) : base(rule)
        {
        }

        public void FlipRotateIfNeeded(FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            if (insertInfo?.Insertion?.HostConnectionEndData?.IsButtJoin == true)
            {
                //test flipskew and flipSideskew 
                if (Rule.IsSideRule())
                {
                    FlipRotateIfNeededSideFaces(detail, insertInfo, elementHost);
                }

                //test flip_top, flip_topSkew
                if (Rule.IsHeightRule())
                {
                    FlipRotateIfNeededSideFaces(detail, insertInfo, elementHost);
                }
            }
           
        }

        private void FlipRotateIfNeededSideFaces(FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            if (detail != null )
            {
                detail.Document.RegenerateDocument();
                var handDir = detail.HandOrientation;
                // Relies on the guard in FlipRotateIfNeeded for a non-null HostConnectionEndData.
                // The hand stays as it is when InsertDetailReferenceDirectionIsBuged returns true
                // or when it already points toward the connected element, tested with zero
                // tolerance.
                if (!insertInfo.InsertDetailReferenceDirectionIsBuged() && !handDir.IsVectorPointingToSide(insertInfo.Insertion.HostConnectionEndData.DirectionFromIntersectionToConnectedElement, 0d))
                {
                    FlipHand(detail);
                   
                }
            }
        }
    }
}
