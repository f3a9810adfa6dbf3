using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// The choice of the categories a rule searches for connected elements, for a configuration
    /// of the given host category.
    /// </summary>
    public class SearchForCategoriesViewModel
    {
        public SearchForCategoriesViewModel(ConnTypeSettings settings, BuiltInCategory configurationCategory)
        {
            Settings = settings;
            ConfigurationCategory = configurationCategory;
        }

        public ConnTypeSettings Settings { get; }

        public BuiltInCategory ConfigurationCategory { get; }

        /// <summary>
        /// Connections to the host's own faces or own nested elements need no other element, so
        /// such a rule may search no category at all.
        /// </summary>
        public static bool IsNoneAllowedInSearchingCategories(ConnectionType connectionType)
        {
            return connectionType.IsFacesConnection() || connectionType.IsOwnNestedConnection();
        }
    }
}
