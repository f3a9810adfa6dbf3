using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// The display name of a property (a grid column's header) read from the framing captions
    /// under its key, with the default text when the key is not translated.
    /// </summary>
    public class LocalizedDisplayNameAttribute : DisplayNameAttribute
    {
        private readonly string _key;
        private readonly string _defaultText;

        public LocalizedDisplayNameAttribute(string key, string defaultText)
        {
            _key = key;
            _defaultText = defaultText;
        }

        public override string DisplayName => FramingLocalizationUtils.GetString(_key, _defaultText);
    }
}
