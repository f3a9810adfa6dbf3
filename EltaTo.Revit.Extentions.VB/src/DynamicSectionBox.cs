using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.Extentions.VB.PelreLiaSerialization;

namespace EltaTo.Revit.Extentions.VB
{
    /// <summary>
    /// The section box of the active 3D view cut to the levels that the shown elements stand on.
    /// </summary>
    public static class DynamicSectionBox
    {
        /// <summary>
        /// Cuts the Z range of the active 3D view's section box to the levels of the elements, or
        /// to the filter's level when the filter names one, and keeps its X and Y: from 1 below
        /// the lowest level to 1 below the next level above the highest one (100 when there is
        /// none). Nothing changes when the active view is no 3D view with a section box or no
        /// level is found.
        /// </summary>
        public static void BoxLevelsWithSelectedElements(UIDocument uiDocument, ElementFilterInfo filterInfo, IEnumerable<ElementInfo> elementInfos)
        {
            var view3D = uiDocument.ActiveView as View3D;
            BoundingBoxXYZ sectionBox = view3D?.GetSectionBox();
            if (sectionBox == null)
                return;

            List<Level> selectedLevels = filterInfo?.Level != null
                ? new List<Level> { filterInfo.Level }
                : elementInfos.Where(info => info?.Level != null).Select(info => info.Level).ToList();
            if (selectedLevels.Count == 0)
                return;

            List<Level> levels = new FilteredElementCollector(uiDocument.Document).OfClass(typeof(Level)).Cast<Level>().ToList();
            double minElevation = selectedLevels.Min(level => level.ProjectElevation);
            double maxSelected = selectedLevels.Max(level => level.ProjectElevation);
            List<Level> above = levels.Where(level => level.ProjectElevation > maxSelected).ToList();
            double maxElevation = above.Any() ? above.Min(level => level.ProjectElevation) : 100.0;

            Document document = uiDocument.Document;
            Transaction transaction = null;
            if (!document.IsModifiable)
            {
                transaction = new Transaction(document, "Dynamic section box");
                transaction.Start();
            }

            sectionBox.Min = new XYZ(sectionBox.Min.X, sectionBox.Min.Y, minElevation - 1.0);
            sectionBox.Max = new XYZ(sectionBox.Max.X, sectionBox.Max.Y, maxElevation - 1.0);
            sectionBox.Enabled = true;
            view3D.SetSectionBox(sectionBox);
            view3D.IsSectionBoxActive = true;
            transaction?.Commit();
        }
    }
}
