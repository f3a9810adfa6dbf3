using System.Linq;
using System.Reflection;

namespace EltaTo.Utilities
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// Sets every writable property of target marked with MatchParent to the value of the named
        /// readable property of source. A name that source lacks is skipped. Properties are looked up
        /// on the source's runtime type and the interfaces it implements, so explicitly implemented
        /// members are found too.
        /// </summary>
        public static void CopyPropertiesByMachParentAttribute<TSource, TTarget>(TSource source, TTarget target)
        {
            if (source == null || target == null)
            {
                return;
            }

            var sourceType = source.GetType();

            foreach (var targetProperty in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = targetProperty.GetCustomAttribute<MatchParentAttribute>();
                if (attribute == null || !targetProperty.CanWrite)
                {
                    continue;
                }

                var sourceProperty = sourceType.GetProperty(attribute.ParentPropertyName, BindingFlags.Public | BindingFlags.Instance)
                    ?? typeof(TSource).GetInterfaces().Concat(new[] { typeof(TSource) })
                        .Select(t => t.GetProperty(attribute.ParentPropertyName))
                        .FirstOrDefault(p => p != null);

                if (sourceProperty == null || !sourceProperty.CanRead
                    || !targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    continue;
                }

                targetProperty.SetValue(target, sourceProperty.GetValue(source));
            }
        }

        /// <summary>
        /// Copies the values of the public properties declared on TBase (and its bases) from
        /// source to target; read-only or write-only properties are skipped.
        /// </summary>
        public static void CopyBaseClassValuesToDerivedClass<TBase, TDerived>(TBase source, TDerived target) where TDerived : TBase
        {
            foreach (var property in typeof(TBase).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                    property.SetValue(target, property.GetValue(source));
            }
        }

        /// <summary>
        /// Copies into target the values of every public instance property that source has under
        /// the same name and that target can write (a copy constructor's work); indexers and
        /// properties of another type are skipped. Referenced objects are shared, not copied.
        /// </summary>
        public static void CloneObject(object target, object source)
        {
            if (target == null || source == null)
            {
                return;
            }

            var sourceType = source.GetType();

            foreach (var targetProperty in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!targetProperty.CanWrite || targetProperty.GetIndexParameters().Length != 0)
                {
                    continue;
                }

                var sourceProperty = sourceType.GetProperty(targetProperty.Name, BindingFlags.Public | BindingFlags.Instance);
                if (sourceProperty == null || !sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length != 0
                    || !targetProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                {
                    continue;
                }

                targetProperty.SetValue(target, sourceProperty.GetValue(source));
            }
        }
    }
}
