using EltaTo.BimCore.Enums;

namespace EltaTo.BimCore.ExtensionMethods
{
    /// <summary>
    /// Rules of parameter sources: which are custom (calculated) and which describe the same place.
    /// </summary>
    public static class ParameterSourceExtensions
    {
        /// <summary>
        /// The calculated sources are the custom ones.
        /// </summary>
        public static bool IsCustom(this ParameterSource source)
        {
            switch (source)
            {
                case ParameterSource.Calculated:
                case ParameterSource.CalculatedInstance:
                case ParameterSource.CalculatedType:
                case ParameterSource.CalculatedFamily:
                case ParameterSource.CalculatedInstanceShared:
                case ParameterSource.CalculatedTypeShared:
                case ParameterSource.CalculatedFamilyShared:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Two sources correspond when they name the same place on the element: a source calculated
        /// to the instance corresponds to the instance source and to itself, and so on.
        /// </summary>
        public static bool CorrespondsToElementSource(this ParameterSource source, ParameterSource other)
        {
            return ToElementSource(source) == ToElementSource(other);
        }

        private static ParameterSource ToElementSource(ParameterSource source)
        {
            switch (source)
            {
                case ParameterSource.CalculatedInstance:
                    return ParameterSource.Instance;
                case ParameterSource.CalculatedType:
                    return ParameterSource.Type;
                case ParameterSource.CalculatedFamily:
                    return ParameterSource.Family;
                case ParameterSource.CalculatedInstanceShared:
                    return ParameterSource.InstanceShared;
                case ParameterSource.CalculatedTypeShared:
                    return ParameterSource.TypeShared;
                case ParameterSource.CalculatedFamilyShared:
                    return ParameterSource.FamilyShared;
                default:
                    return source;
            }
        }
    }
}
