using System;

namespace EltaTo.Common.HelperClasses
{
    /// <summary>
    /// Names the localized caption of an enum value: its key and the text used when the key is
    /// not translated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedAttribute : Attribute
    {
        public string Key { get; }
        public string DefaultText { get; }

        public LocalizedAttribute(string key, string defaultText)
        {
            Key = key;
            DefaultText = defaultText;
        }
    }
}
