/*
 * XAML markup extension that resolves a localized string by key through Ac.Mui's
 * Localization.GetString when the markup is evaluated, and appends an optional postfix.
 */
using System;
using System.Windows.Markup;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class MuiTranslateExtension : MarkupExtension
    {
        private string _key;

        private string _defaultValue;
        /// <summary>
        /// Starts as an empty string, so ProvideValue can always append it.
        /// </summary>
        private string _postfix = "";

        public MuiTranslateExtension() { }
        public MuiTranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }
        /// <summary>
        /// ConstructorArgument ties the property to the constructor parameter of that name, so XAML
        /// can set it positionally or by name.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key
        {
            get { return _key; }
            set { _key = value; }
        }
        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }
        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // The default is passed only when one is set, using the two-argument GetString. The
            // result is a plain string fixed at load time, so it does not follow later language
            // changes.
            if (_defaultValue != null) return Localization.GetString(_key, _defaultValue) + _postfix;
            else return Localization.GetString(_key) + _postfix;
        }
    }
}
