/*
 * Enum list extension that captions each value only from its LocalizationKeyAttribute, giving an
 * empty caption when the field has none.
 */
using System;
using System.Linq;
using EltaTo.Wpf.Extensions.Attributes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;


namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public class  LocalizedEnumOrdered : MultilangEnumerationExtension
    {
        /// <summary>
        /// The one-argument base constructor chains with isOrdered false, so ProvideValue returns
        /// items in Enum.GetValues order, not sorted by caption.
        /// </summary>
        public LocalizedEnumOrdered(Type enumType)
            : base(enumType)
        {

        }

        /// <summary>
        /// Unlike LocalizedEnum there is no fallback to the legacy LocalizedAttribute description.
        /// </summary>
        public override string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

                if (fieldInfo != null)
                {
                    var nameAttributes = (LocalizationKeyAttribute[])fieldInfo.GetCustomAttributes(typeof(LocalizationKeyAttribute), false);

                    if (nameAttributes.Any() == true)
                    {
                        return nameAttributes[0].GetLocalizedString((key,defaultValue)=>FramingLocalizationUtils.GetString(key,defaultValue));
                    }
                }
            }
            return string.Empty;

        }

    }
}
