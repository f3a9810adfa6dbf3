using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>
    /// Finds the types of one category of a document (the active document unless another is
    /// given); with no category set, the types of every category, ordered by category, family and
    /// name.
    /// </summary>
    public class SelectCategoryInh
    {
        private readonly Document _document;

        public SelectCategoryInh(UIApplication uiApp, Document document)
        {
            _document = document ?? uiApp.ActiveUIDocument.Document;
        }

        public BuiltInCategory? PredefinedCategory { get; set; }

        /// <summary>
        /// The types found by the last GetAllCategories.
        /// </summary>
        public List<Element> Elements { get; private set; } = new List<Element>();

        public void GetAllCategories()
        {
            var collector = new FilteredElementCollector(_document).WhereElementIsElementType();
            if (PredefinedCategory.HasValue)
            {
                collector = collector.OfCategory(PredefinedCategory.Value);
            }

            Elements = collector.ToElements()
                .Where(e => e.Category != null)
                .OrderBy(e => e.Category.Name)
                .ThenBy(e => (e as ElementType)?.FamilyName)
                .ThenBy(e => e.Name)
                .ToList();
        }
    }
}
