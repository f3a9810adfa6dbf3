/*
 * Supplies localized strings to WPF through Localization.GetString, either as a markup extension
 * or as a value converter. As markup, ProvideValue looks up Key once, uses DefaultValue as the
 * fallback when it is set, and appends Postfix. As a converter, the bound value's text is the key
 * and the converter parameter is the fallback. Converting back is not supported.
 */
using Ac.Mui;
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace EltaTo.RoofSplit.View.Converters
{
    public class TranslateExtension : MarkupExtension, IValueConverter
    {
        private string _key;
        private string _defaultValue;

        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public TranslateExtension() { }
        public TranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Starting as an empty string means ProvideValue appends nothing unless Postfix is set.
        /// </summary>
        private string _postfix = "";
        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only a null DefaultValue selects the single-argument lookup, so an empty string
            // still counts as a fallback.
            if (_defaultValue != null)
            {
                return Localization.GetString(_key, _defaultValue) + _postfix;
            }
            else
            {
                return Localization.GetString(_key) + _postfix;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ToString is called on both the value and the parameter, so a null in either throws
            // instead of returning a string.
            return Localization.GetString(value.ToString(), parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
