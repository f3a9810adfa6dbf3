using Autodesk.Revit.DB;
using EltaTo.BimCore.Services.Parameters.ValueChecking;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueChecking;
using EltaTo.Common.ValueConverter;

namespace EltaTo.BimCore.ExtensionMethods
{
    /// <summary>
    /// Tells a real checker, converter or comparer from a missing one or an empty placeholder.
    /// </summary>
    public static class ValueProcessorsExtensions
    {
        /// <summary>
        /// False for null and for the empty checker.
        /// </summary>
        public static bool IsNonEmptyOrNull(this IValueCheckForObject checker)
        {
            return checker != null && !(checker is EmptyValueChecker);
        }

        /// <summary>
        /// False for null and for the empty converter.
        /// </summary>
        public static bool IsNonEmptyOrNull(this IValueConverter<object, object> converter)
        {
            return converter != null && !(converter is EmptyValueConverter);
        }

        /// <summary>
        /// False for null and for the empty comparer.
        /// </summary>
        public static bool IsNonEmptyOrNull(this ICriteriaComparer<Element, Parameter, object> comparer)
        {
            return comparer != null && !(comparer is EmptyCriteriaComparer<Element, Parameter>);
        }
    }
}
