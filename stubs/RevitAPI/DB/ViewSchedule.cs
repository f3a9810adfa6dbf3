// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSchedule, a schedule view.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSchedule : TableView
    {
        public ViewSchedule(Document document)
            : this(document, ElementId.InvalidElementId)
        {
        }

        private ViewSchedule(Document document, ElementId categoryId)
            : base(document)
        {
            ViewType = ViewType.Schedule;
            Definition = new ScheduleDefinition(this, categoryId);
        }

        public ScheduleDefinition Definition { get; }

        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId) => CreateSchedule(document, categoryId, ElementId.InvalidElementId);

        /// <summary>
        /// areaSchemeId is ignored in this stub; Revit uses it to choose the area scheme of an area
        /// schedule.
        /// </summary>
        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId, ElementId areaSchemeId)
        {
            if (!IsValidCategoryForSchedule(categoryId))
                throw new Exceptions.ArgumentException("The category cannot be scheduled.");
            return new ViewSchedule(document, categoryId) { Name = GetDefaultNameForSchedule(document, categoryId) };
        }

        public static bool IsValidCategoryForSchedule(ElementId categoryId) =>
            categoryId == ElementId.InvalidElementId || (categoryId.Value < -1 && !((BuiltInCategory)categoryId.Value).ToString().EndsWith("Tags"));

        public static string GetDefaultNameForSchedule(Document document, ElementId categoryId)
        {
            string baseName = (categoryId == ElementId.InvalidElementId ? "Multi-Category" : LabelUtils.GetLabelFor((BuiltInCategory)categoryId.Value)) + " Schedule";
            string name = baseName;
            for (int i = 2; document.AllElements.OfType<ViewSchedule>().Any(s => s.Name == name); i++)
                name = baseName + " " + i;
            return name;
        }
    }
}
