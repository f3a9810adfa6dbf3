/*
 * Delegates equality and hashing to the type's own Equals and GetHashCode, so a null first
 * argument throws for reference types.
 */
using System.Collections.Generic;

namespace EltaTo.Revit.InsertExtensions.Common.EqualityComparers;

public class DefaultEqualityComparer<T> : IEqualityComparer<T>
{
    public bool Equals(T x, T y)
    {
        return x.Equals(y);
    }

    public int GetHashCode(T obj)
    {
        return obj.GetHashCode();
    }
}
