// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.View3D, a 3D view.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        public View3D(Document document)
            : base(document)
        {
        }

        private BoundingBoxXYZ _sectionBox = new BoundingBoxXYZ();

        public bool IsSectionBoxActive { get; set; }

        public BoundingBoxXYZ GetSectionBox() => _sectionBox;

        public void SetSectionBox(BoundingBoxXYZ boundingBox)
        {
            _sectionBox = boundingBox;
            IsSectionBoxActive = true;
        }
    }
}
