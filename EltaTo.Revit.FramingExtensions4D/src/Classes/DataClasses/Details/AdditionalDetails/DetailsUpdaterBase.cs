using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    /// <summary>
    /// What the makers of details on framing members share: the hole a detail cuts in its member
    /// and the way it faces.
    /// </summary>
    public class DetailsUpdaterBase
    {
        /// <summary>
        /// The detail's voids cut the member once; a detail without voids, or a member that can't
        /// be cut, is left as it is.
        /// </summary>
        public static void CutHole(Document doc, Element host, FamilyInstance detail)
        {
            if (host == null || detail == null)
            {
                return;
            }

            try
            {
                if (!InstanceVoidCutUtils.GetCuttingVoidInstances(host).Contains(detail.Id))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(doc, host, detail);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns the detail round when it faces away from the direction and can be turned.
        /// </summary>
        public static void FlipFacingToDirection(FamilyInstance detail, XYZ direction)
        {
            if (detail != null && direction != null && detail.CanFlipFacing &&
                detail.FacingOrientation.DotProduct(direction) < 0)
            {
                detail.flipFacing();
            }
        }
    }
}
