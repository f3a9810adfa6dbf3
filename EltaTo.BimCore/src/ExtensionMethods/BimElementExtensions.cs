using EltaTo.BimCore.Models.BimElement;

namespace EltaTo.BimCore.ExtensionMethods
{
    public static class BimElementExtensions
    {
        /// <summary>
        /// True when there is a bim element and it wraps a host element.
        /// </summary>
        public static bool HasElement(this IBimElement bimElement)
        {
            return bimElement?.E != null;
        }
    }
}
