using System.Reflection;

namespace EltaTo.Utilities
{
    public static class ObjectCloneExtensions
    {
        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// A copy of the object with the same field values; objects the fields refer to are shared.
        /// </summary>
        public static T CloneObject<T>(this T source)
        {
            return (T)MemberwiseCloneMethod.Invoke(source, null);
        }
    }
}
