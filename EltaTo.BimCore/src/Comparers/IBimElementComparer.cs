/*
 * Two bim elements count as equal when their UID strings match, so two nulls are equal.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using System.Collections.Generic;

namespace EltaTo.BimCore.Comparers
{
    public class IBimElementComparer : IEqualityComparer<IBimElement>
    {
        public bool Equals(IBimElement x, IBimElement y)
        {
            return (x?.UID ?? null) == (y?.UID ?? null);
        }


        public int GetHashCode(IBimElement obj)
        {
            // A null element or a null UID hashes as the string "-1", so both land in one bucket.
            return (obj?.UID ?? "-1").GetHashCode();
        }


    }
}
