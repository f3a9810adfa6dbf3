using Ac.Mui;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// Display text of an enum value: the localized string of its key, or the default text when
    /// the key has none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedAttribute : Attribute
    {
        private readonly string _key;
        private readonly string _defaultValue;

        public LocalizedAttribute(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        public string Key => _key;

        public string Description => Localization.GetString(_key, _defaultValue);
    }
}
