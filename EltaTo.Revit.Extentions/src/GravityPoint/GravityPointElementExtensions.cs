using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.GravityPoint
{
    /// <summary>
    /// Tells the gravity point markers that the insert gravity point commands place from other
    /// elements.
    /// </summary>
    public static class GravityPointElementExtensions
    {
        /// <summary>
        /// True for a family instance of a gravity point family: one whose family name, without
        /// spaces, holds "GravityPoint" in any case.
        /// </summary>
        public static bool IsElementPelreLiaGravityPoint(this Element element)
        {
            var familyName = (element as FamilyInstance)?.Symbol?.FamilyName;
            return familyName != null &&
                   familyName.Replace(" ", string.Empty).IndexOf("GravityPoint", StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
