/*
 * Chooses which flipper adjusts a placed detail. An insertion counts as an LT connection when its
 * host end connection data carries a direction from the intersection to the connected element.
 * Butt joins among these go to the butt-join flipper and the other LT connections to the LT
 * flipper. Everything else, including insertions without end data, goes to the free placement
 * flipper, and a new flipper is built on each call.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.InsertExtensions.Intersections;
using EltaTo.Revit.InsertExtensions.Model.Base;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using EltaTo.Revit.InsertExtensions.Model.DTOs;

namespace EltaTo.Revit.InsertExtensions.Insertion.SmartRotateFlip
{
    public class AdditionalFliperOnLTAndButtAndOtherConnections
    {
        public void FlipRotateIfNeeded(SDRule rule, FamilyInstance detail, InsertInfo insertInfo, ElementHost elementHost)
        {
            if (IsLtConnection(insertInfo))
            {
                if (insertInfo.Insertion.HostConnectionEndData.IsButtJoin)
                {
                    new AdditionalFliperThenLtButtJoins(rule).FlipRotateIfNeeded(detail, insertInfo, elementHost);
                    return;
                }

                new AdditionalFliperThenLTJoins(rule).FlipRotateIfNeeded(detail, insertInfo, elementHost);
            }
            else
            {
                new AdditionalFliperFreePlacement(rule).FlipRotateIfNeeded(detail, insertInfo, elementHost);
            }
        }

        private static bool IsLtConnection(InsertInfo insertInfo)
        {
            return (insertInfo.Insertion.HostConnectionEndData?.DirectionFromIntersectionToConnectedElement != null);
        }
    }
}
