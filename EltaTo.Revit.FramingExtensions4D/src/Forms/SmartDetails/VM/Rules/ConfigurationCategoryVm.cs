using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// The category of the configuration a rule belongs to, for the captions of the rule's sides and
    /// directions, which read differently on walls, floors, framing or runs.
    /// </summary>
    public class ConfigurationCategoryVm : BindableBase
    {
        private BuiltInCategory _configurationCategory = BuiltInCategory.INVALID;

        public BuiltInCategory ConfigurationCategory
        {
            get { return _configurationCategory; }
            private set { SetProperty(ref _configurationCategory, value); }
        }

        public void SetConfigurationCategory(BuiltInCategory bic)
        {
            ConfigurationCategory = bic;
        }
    }
}
