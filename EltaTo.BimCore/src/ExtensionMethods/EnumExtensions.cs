using System;
using System.ComponentModel;
using System.Linq;

namespace EltaTo.BimCore.ExtensionMethods
{
    /// <summary>
    /// Display texts of enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The value's Description attribute text, or its name when it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false)
                .OfType<DescriptionAttribute>()
                .FirstOrDefault();

            return attribute?.Description ?? value.ToString();
        }
    }
}
