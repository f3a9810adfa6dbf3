/*
 * Plain holder bundling Revit Category objects, built-in category values and a sequence of bim
 * elements in three settable properties; it has no logic.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Models.BimElement;
using System.Collections.Generic;

namespace EltaTo.BimCore.Data
{
    public class ElementsAndCategories
    {
        public IEnumerable<Category> AvailableCategories { get; set; }

        public IEnumerable<BuiltInCategory> Categories { get; set; }

        public IEnumerable<IBimElement> Elements { get; set; }
    }
}
