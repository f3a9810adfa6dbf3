/*
 * Turns enum values into display text for Windows Forms. GetDescription reads the Description of a
 * LocalizedAttribute. GetLocalizationKeyDescription resolves a LocalizationKeyAttribute through
 * Localization.GetString. Both fall back to the value's name. ToList pairs each value of an enum
 * type with its text, trying the first lookup and then the second. SetDataSourceForCombobox binds
 * that list to a ComboBox.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using EltaTo.Wpf.Extensions.Attributes;

using Ac.Mui;

using EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace EltaTo.Revit.Extentions.Common.Enums
{
    public class EnumHelper
    {
        public static string GetDescription(Enum enumValue)
        {
            if (enumValue != null)
            {
                // The field is looked up by the value's name, so only defined single values are
                // found. An undefined number or a combination of flags yields a name such as "5"
                // or "A, B" that matches no field, and that name is returned as is.
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
                
                if (fieldInfo != null)
                {
                    LocalizedAttribute[] attributes = (LocalizedAttribute[])fieldInfo.GetCustomAttributes(typeof(LocalizedAttribute), false);
                    
                    // Only the first attribute is used, and an empty Description counts as
                    // missing.
                    if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
                    {
                        return enumValue.ToString();
                    }
                    else
                    {
                        return attributes[0].Description;
                    }
                }
            }
            
            return enumValue?.ToString() ?? string.Empty;
        }

        public static string GetLocalizationKeyDescription(Enum enumValue)
        {
            if(enumValue != null)
            {
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());
                if(fieldInfo != null)
                {
                    var attributes = (LocalizationKeyAttribute[])fieldInfo.GetCustomAttributes(typeof(LocalizationKeyAttribute),false);

                    // The attribute gets the localized text through a callback that forwards each
                    // key and default value to GetMuiString; an empty or null result falls back to
                    // the value's name.
                    var value = attributes.Length == 0 ? null : attributes[0].GetLocalizedString((key,defaultValue) =>
                    {
                        return GetMuiString(key, defaultValue);
                    });

                    if (attributes.Length == 0 || string.IsNullOrEmpty(value))
                    {
                        return enumValue.ToString();
                    }
                    else
                    {
                        return value;
                    }
                }
            }

            return enumValue?.ToString() ?? string.Empty;
        }

        public static IList ToList(Type type)
        {
            if (type == null)
            {
                // A null type throws here. A type that is not an enum makes Enum.GetValues throw
                // ArgumentException.
                throw new ArgumentNullException(nameof(type));
            }

            ArrayList list = new ArrayList();
            Array enumValues = Enum.GetValues(type);

            foreach (Enum value in enumValues)
            {

                var description = GetDescription(value);

                // Example: for a value Red with no LocalizedAttribute, GetDescription returns
                // "Red", which equals its name, so the localization key is tried. If that lookup
                // also finds nothing, "Red" is kept.
                if(string.IsNullOrEmpty(description) || value.ToString() == description)
                {
                    description = GetLocalizationKeyDescription(value);
                }

                list.Add(new KeyValuePair<Enum, string>(value, description));
            }

            return list;
        }

        /// <summary>
        /// Sets comobox attributes and data source of an Enum
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="enumType"></param>
        public static void SetDataSourceForCombobox(ComboBox comboBox, Type enumType)
        {
            comboBox.DataSource = ToList(enumType);
            // "Value" and "Key" are the KeyValuePair property names, so the combo shows the text
            // and its SelectedValue is the Enum value itself.
            comboBox.DisplayMember = "Value";
            comboBox.ValueMember = "Key";
        }

        private static string GetMuiString(string key, string defaultValue)
        {
            return Localization.GetString(key, defaultValue);
        }

    }
}
