using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// A view of the project whose crop settings a view of a configuration takes over, shown by
    /// its name under its group ("3D Views", the kind of the other views). The "None" entry has
    /// the invalid id and no group.
    /// </summary>
    public class CropSettingsView
    {
        public CropSettingsView()
        {
        }

        public CropSettingsView(string viewName, string viewGroupName, string viewId)
        {
            ViewName = viewName;
            ViewGroupName = viewGroupName;
            ViewId = viewId;
        }

        public string ViewName { get; set; } = "";

        public string ViewGroupName { get; set; } = "";

        public string ViewId { get; set; } = ElementId.InvalidElementId.ToString();

        /// <summary>
        /// True for a view of the project, false for the "None" entry.
        /// </summary>
        public bool IsApplicable()
        {
            return !string.IsNullOrEmpty(ViewId) && ViewId != ElementId.InvalidElementId.ToString();
        }
    }
}
