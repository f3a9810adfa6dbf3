using System;
using System.ComponentModel;
using System.Linq;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Captions of enum values as the screens and marks show them.
    /// </summary>
    public static class EnumHellper
    {
        /// <summary>
        /// The value's Description when it has one, else its localized caption, else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var description = value.GetType().GetField(value.ToString())?
                .GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? MultilangEnumerationConv.GetMultilanguageString(value);
        }
    }
}
