/*
 * XAML markup extension that resolves a localized string when the markup is loaded. It looks the
 * key up through Ac.Mui Localization against this library's assembly, appends the postfix and can
 * upper-case the result.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Reflection;
using Ac.Mui;
using Localization = Ac.Mui.Localization;

namespace EltaTo.Revit.Extentions.UI.Converters
{
    public class TranslateExtension : MarkupExtension
    {
        private string _key;
        private string _defaultValue;
        private string _postfix = "";

        /// <summary>
        /// Parameterless constructor required by the XAML engine.
        /// </summary>
        public TranslateExtension()
        {
        }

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

        [ConstructorArgument("postfix")]
        public string Postfix
        {
            get { return _postfix; }
            set { _postfix = value; }
        }

        [ConstructorArgument("defaultValue")]
        public string DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        public bool ToUpper
        { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Without a default value, the key itself is passed as the fallback text. The postfix,
            // which is empty unless set, is appended in both branches.
            string returnValue = _defaultValue != null ?
                Localization.GetString(Assembly.GetExecutingAssembly(), _key, _defaultValue) + _postfix :
                Localization.GetString(Assembly.GetExecutingAssembly(), _key, _key) + _postfix;
            // Upper-casing comes after the postfix is added, so the postfix is upper-cased too.
            if (ToUpper)
                returnValue = returnValue.ToUpper();

            return returnValue;
        }
    }
}
