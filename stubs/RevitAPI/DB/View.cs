// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.View, a view of the model.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public View(Document document)
            : base(document)
        {
        }

        internal HashSet<ElementId> HiddenCategories { get; } = new HashSet<ElementId>();

        public XYZ ViewDirection { get; set; } = XYZ.BasisZ;

        public XYZ UpDirection { get; set; } = XYZ.BasisY;

        public XYZ RightDirection { get; set; } = XYZ.BasisX;

        public XYZ Origin { get; set; } = XYZ.Zero;

        public int Scale { get; set; } = 100;

        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;

        public DisplayStyle DisplayStyle { get; set; } = DisplayStyle.HLR;

        public ViewDiscipline Discipline { get; set; } = ViewDiscipline.Coordination;

        public ViewType ViewType { get; set; } = ViewType.FloorPlan;

        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        public bool IsTemplate { get; set; }

        public SketchPlane SketchPlane { get; set; }

        public ElementId AssociatedAssemblyInstanceId { get; set; } = ElementId.InvalidElementId;

        public BoundingBoxXYZ CropBox { get; set; } = new BoundingBoxXYZ();

        public bool CanModifyDisplayStyle() => !IsTemplate;

        public bool CanModifyViewDiscipline() => !IsTemplate;

        public bool IsValidViewTemplate(ElementId templateId) => Document.GetElement(templateId) is View view && view.IsTemplate;

        /// <summary>
        /// Ids with no element are skipped silently here, where Revit throws ArgumentException for
        /// ids not in the document or for elements that cannot be hidden.
        /// </summary>
        public void HideElements(ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds)
                Document.GetElement(id)?.HiddenInViews.Add(Id);
        }

        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds)
                Document.GetElement(id)?.HiddenInViews.Remove(Id);
        }
    }
}
