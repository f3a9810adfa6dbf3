using System;

namespace EltaTo.Utilities
{
    /// <summary>
    /// Marks a property that takes its value from the property of the given name on a source object
    /// (see ReflectionUtils.CopyPropertiesByMachParentAttribute).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class MatchParentAttribute : Attribute
    {
        public string ParentPropertyName { get; }

        public MatchParentAttribute(string parentPropertyName)
        {
            ParentPropertyName = parentPropertyName;
        }
    }
}
