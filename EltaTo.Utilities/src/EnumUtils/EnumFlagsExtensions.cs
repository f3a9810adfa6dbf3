using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Utilities.EnumUtils
{
    public static class EnumFlagsExtensions
    {
        /// <summary>
        /// The single-bit values of the enum that are set in value; none for a zero value.
        /// </summary>
        public static IEnumerable<T> GetIndividualFlags<T>(this T value) where T : struct, Enum
        {
            var bits = Convert.ToUInt64(value);
            return Enum.GetValues(typeof(T)).Cast<T>()
                .Where(flag =>
                {
                    var flagBits = Convert.ToUInt64(flag);
                    return flagBits != 0 && (flagBits & (flagBits - 1)) == 0 && (bits & flagBits) == flagBits;
                })
                .Distinct();
        }

        /// <summary>
        /// Whether every bit of flag is set in value.
        /// </summary>
        public static bool Has<T>(this T value, T flag) where T : struct, Enum
        {
            var flagBits = Convert.ToUInt64(flag);
            return (Convert.ToUInt64(value) & flagBits) == flagBits;
        }
    }
}
