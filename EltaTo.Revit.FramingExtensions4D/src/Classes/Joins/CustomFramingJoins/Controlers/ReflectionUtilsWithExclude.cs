using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers
{
    /// <summary>
    /// Finds objects of one type anywhere in the saved property tree of a frame or a configuration.
    /// Excluded from the walk: properties marked XmlIgnore (runtime state, not the saved tree),
    /// indexers, and objects of types defined outside the assembly of the searched object (host
    /// elements, strings and the like), so the walk stays within the configuration's own classes.
    /// </summary>
    public static class ReflectionUtilsWithExclude
    {
        public static List<T> FindPropertiesOfType<T>(object source) where T : class
        {
            var result = new List<T>();
            if (source == null)
            {
                return result;
            }

            var visited = new HashSet<object>(ReferenceEqualityComparer.Instance);
            Walk(source, source.GetType().Assembly, result, visited);
            return result;
        }

        private static void Walk<T>(object value, System.Reflection.Assembly ownAssembly, List<T> result, HashSet<object> visited) where T : class
        {
            if (value == null || value is string || value.GetType().IsValueType || !visited.Add(value))
            {
                return;
            }

            if (value is T found)
            {
                result.Add(found);
            }

            if (value is IEnumerable items)
            {
                foreach (var item in items)
                {
                    Walk(item, ownAssembly, result, visited);
                }

                return;
            }

            if (value.GetType().Assembly != ownAssembly)
            {
                return;
            }

            foreach (var property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length != 0
                    || property.GetCustomAttribute<XmlIgnoreAttribute>() != null)
                {
                    continue;
                }

                object propertyValue;
                try
                {
                    propertyValue = property.GetValue(value);
                }
                catch (TargetInvocationException)
                {
                    continue;
                }

                Walk(propertyValue, ownAssembly, result, visited);
            }
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            public new bool Equals(object x, object y) => ReferenceEquals(x, y);

            public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }
    }
}
