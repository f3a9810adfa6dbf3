using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of a copy of the tool settings: a row for each switch and each length of the
    /// settings, named after it. The user's copy (the one kept in the user's settings file) is
    /// saved when its rows are read back; a configuration's or a frame's copy goes with it. The
    /// tab stays hidden until it is shown by hand.
    /// </summary>
    public class ToolSettingsVM : RuleParameterProviderBase
    {
        private readonly bool _isUserSettings;

        public ToolSettingsVM(ToolSettings settings, Document doc, bool isUserSettings, string tag)
            : base(null)
        {
            Base = settings;
            _isUserSettings = isUserSettings;
            TAG = tag;
            GroupName = tag;
            IsVisible = false;
            foreach (var property in GetEditedProperties())
            {
                var value = property.GetValue(settings);
                var caption = FramingLocalizationUtils.GetString("toolSettings" + property.Name, property.Name);
                RuleParameters.Add(IsSwitch(property)
                    ? RuleParameterExtended.CreateBooleanParameter(property.Name, caption, value as bool? ?? false)
                    : RuleParameterExtended.CreateDoubleLengthParameter(property.Name, caption, value as double? ?? 0, doc));
            }
        }

        /// <summary>
        /// The settings the tab edits.
        /// </summary>
        public ToolSettings Base { get; }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; } = new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Shows the hidden tab, or hides it again.
        /// </summary>
        public void ShowHideSettings()
        {
            IsVisible = !IsVisible;
        }

        /// <summary>
        /// Reads the rows back into the settings (lengths in the document's units); the user's copy
        /// is saved.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var property in GetEditedProperties())
            {
                var value = property.GetValue(Base);
                property.SetValue(Base, IsSwitch(property)
                    ? RuleParameters.UpdateBoolean(property.Name, value as bool? ?? false)
                    : (object)RuleParameters.UpdateDoubleLength(property.Name, doc, value as double? ?? 0));
            }

            if (_isUserSettings)
            {
                Base.Persist();
            }
        }

        private static bool IsSwitch(PropertyInfo property)
        {
            return property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?);
        }

        private static PropertyInfo[] GetEditedProperties()
        {
            return typeof(ToolSettings).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanWrite && (IsSwitch(x) || x.PropertyType == typeof(double) || x.PropertyType == typeof(double?)))
                .ToArray();
        }
    }
}
