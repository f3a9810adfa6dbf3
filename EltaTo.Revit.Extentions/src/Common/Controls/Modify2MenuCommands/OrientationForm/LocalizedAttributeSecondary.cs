using Ac.Mui;

namespace EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm
{
    /// <summary>
    /// Second display text of an enum value, for lists that show the values under other captions:
    /// the localized string of its key, or the default text when the key has none.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedAttributeSecondary : Attribute
    {
        private readonly string _key;
        private readonly string _defaultValue;

        public LocalizedAttributeSecondary(string key, string defaultValue)
        {
            _key = key;
            _defaultValue = defaultValue;
        }

        public string Description => Localization.GetString(_key, _defaultValue);
    }
}
