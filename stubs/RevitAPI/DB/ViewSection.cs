// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSection.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public ViewSection(Document document)
            : base(document)
        {
        }

        /// <summary>
        /// A section of the given type looking along the box's Z axis towards its origin: the box's
        /// X and Y axes are the view's right and up, the box itself is the crop box.
        /// </summary>
        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            var transform = sectionBox.Transform;
            return new ViewSection(document)
            {
                ViewType = ViewType.Section,
                TypeId = viewFamilyTypeId,
                RightDirection = transform.BasisX,
                UpDirection = transform.BasisY,
                ViewDirection = transform.BasisZ,
                Origin = transform.Origin,
                CropBox = sectionBox
            };
        }
    }
}
