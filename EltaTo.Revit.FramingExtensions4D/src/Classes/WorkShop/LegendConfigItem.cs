using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The legends of a project, which sheets of assemblies can show.
    /// </summary>
    public class LegendConfigItem
    {
        /// <summary>
        /// The named legend views of the project (not templates), by name; with addNone the
        /// no-legend entry with the invalid id is among them.
        /// </summary>
        public static List<ElementAndIdAndName> GetAllLegendsInProject(Document doc, bool addNone = true)
        {
            var names = new FilteredElementCollector(doc).OfClass(typeof(View)).OfType<View>()
                .Where(x => x.ViewType == ViewType.Legend && !x.IsTemplate && !string.IsNullOrWhiteSpace(x.Name))
                .Select(x => new ElementAndIdAndName(x, x.Id, x.Name))
                .ToList();

            if (addNone)
            {
                names.Add(new ElementAndIdAndName(null, ElementId.InvalidElementId, Localization.GetString("globalCaptionNoTemplate", "-- No Template --")));
            }

            return names.OrderBy(x => x.Name).ToList();
        }
    }
}
