/*
 * Single-value converter that shows an enum value as its localized caption, falling back to the
 * value itself when no caption is found. ProvideValue returns the instance so it can be written
 * inline as a converter in XAML.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Wpf.Extensions.Attributes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public class MultilangEnumerationConv : MarkupExtension, IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value yields an empty caption, so null is passed through unchanged.
            var multiLangString = GetMultilanguageString(value);
            if (!string.IsNullOrEmpty(multiLangString))
            {
                return multiLangString;
            }
            else
            {
                return value;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            //Does not support converting back.
            return "AA";
        }

        #region Public Methods

        /// <summary>
        /// Static and not tied to MultilangEnumerationExtension; the legacy LocalizedAttribute
        /// takes precedence, and the LocalizationKeyAttribute is consulted only when no legacy
        /// attribute is present.
        /// </summary>
        public  static string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

                if (fieldInfo != null)
                {
                    var attributes = (EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute[])fieldInfo.GetCustomAttributes(typeof(EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute), false);
                    if (attributes != null && attributes.Any())
                    {
                        //do nothing - search for the non legacy attribute instead
                    }
                    else
                    {
                        var nameAttributes = (LocalizationKeyAttribute[])fieldInfo.GetCustomAttributes(typeof(LocalizationKeyAttribute), false);

                        if(nameAttributes.Any() == true)
                        {
                            return nameAttributes[0].GetLocalizedString((key,defaultValue)=>FramingLocalizationUtils.GetString(key,defaultValue));
                        }
                    }


                    // Unlike the extension classes, a value without a usable description falls
                    // back to its enum name, e.g. a member Left with neither attribute shows as
                    // Left.
                    if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
                    {
                       return enumValue.ToString();

                    }

                    return attributes[0].Description;
                }
            }
            // Only null input or a value matching no named field, such as an undefined number,
            // ends here.
            return String.Empty;
        }


        /// <summary>
        /// Provides the enumeration.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
