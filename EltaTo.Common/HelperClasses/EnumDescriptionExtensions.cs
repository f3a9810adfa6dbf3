using System;
using System.ComponentModel;
using System.Linq;
using Ac.Mui;

namespace EltaTo.Common.HelperClasses
{
    public static class EnumDescriptionExtensions
    {
        /// <summary>
        /// The caption of an enum value: its Localized text in the current language, else its
        /// Description, else its name.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            if (field == null)
                return value.ToString();

            var localized = field.GetCustomAttributes(typeof(LocalizedAttribute), false).OfType<LocalizedAttribute>().FirstOrDefault();
            if (localized != null)
                return Localization.GetString(localized.Key, localized.DefaultText);

            var description = field.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? value.ToString();
        }
    }
}
