/*
 * XAML markup extension that resolves localized text. ProvideValue passes only Key to
 * Localization.GetString and returns that result, so DefaultValue, Prefix and Postfix have no
 * effect on the provided value. The ConstructorArgument attributes map each property to a
 * constructor parameter name for XAML serialization, and the two-argument constructor sets only
 * the key and default value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Markup;
using Ac.Mui;


namespace EltaTo.CommonControls.LoadFamilies
{
    public class TranslateExtension:MarkupExtension
    {
        private string _key;
        private string _defaultValue;
        /// <summary>
        /// Prefix and postfix start as empty strings rather than null.
        /// </summary>
        private string _perfix = string.Empty;
        private string _postfix = string.Empty;
   
        
        public TranslateExtension(){}

        public TranslateExtension(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }


        [ConstructorArgument("key")]
        public string Key { get => _key; set => _key = value; }
        [ConstructorArgument("defaultValue")]
        public string DefaultValue { get=>_defaultValue; set=>_defaultValue = value; }
        [ConstructorArgument("prefix")]
        public string Prefix { get=>_perfix; set=>_perfix = value; }
        [ConstructorArgument("postfix")]
        public string Postfix { get=>_postfix; set=>_postfix = value; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
              return  Localization.GetString(this.Key);
            
        }
        
    }
}
