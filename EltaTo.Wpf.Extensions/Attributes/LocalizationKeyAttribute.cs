using System;

namespace EltaTo.Wpf.Extensions.Attributes
{
    /// <summary>
    /// The localization key of an enum value or member, with the text to show when the key has
    /// no translation. The caller supplies the lookup.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(string key, string defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }

        public string Key { get; }

        public string DefaultValue { get; }

        /// <summary>The text the lookup gives for the key and default text.</summary>
        public string GetLocalizedString(Func<string, string, string> lookup)
        {
            return lookup(Key, DefaultValue);
        }
    }
}
