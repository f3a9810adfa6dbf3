using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Elements are the same when they have the same id, whichever objects stand for them.
    /// </summary>
    public class ElementComparer<T> : IEqualityComparer<T> where T : Element
    {
        public static readonly ElementComparer<T> Instance = new ElementComparer<T>();

        public bool Equals(T x, T y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(T element)
        {
            return element?.Id?.GetHashCode() ?? 0;
        }
    }
}
