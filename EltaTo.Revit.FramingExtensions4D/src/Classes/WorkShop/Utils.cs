using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// Lists of the project that the workshop drawing settings offer.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The views whose crop settings a configured view can take over: the project's plans,
        /// elevations, sections, detail and 3D views (no templates), grouped by their kind and
        /// sorted by group and name, after a first "None" entry.
        /// </summary>
        public static List<CropSettingsView> GetViewsForCropSettings(Document doc)
        {
            var views = new List<CropSettingsView>();
            try
            {
                foreach (var view in new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>())
                {
                    if (view.IsTemplate || !IsCroppable(view.ViewType))
                    {
                        continue;
                    }

                    var group = view.ViewType == ViewType.ThreeD ? "3D Views" : view.ViewType.ToString();
                    views.Add(new CropSettingsView(view.Name, group, view.Id.ToString()));
                }
            }
            catch
            {
            }

            var result = new List<CropSettingsView>
            {
                new CropSettingsView(Localization.GetString("cNone"), "", ElementId.InvalidElementId.ToString())
            };
            result.AddRange(views.OrderBy(x => x.ViewGroupName).ThenBy(x => x.ViewName));
            return result;
        }

        private static bool IsCroppable(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.FloorPlan:
                case ViewType.CeilingPlan:
                case ViewType.EngineeringPlan:
                case ViewType.AreaPlan:
                case ViewType.Elevation:
                case ViewType.Section:
                case ViewType.Detail:
                case ViewType.ThreeD:
                    return true;
                default:
                    return false;
            }
        }
    }
}
