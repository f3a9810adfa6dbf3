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

        public bool IsLocked { get; private set; }

        public void SaveOrientationAndLock() => IsLocked = true;

        public void Unlock() => IsLocked = false;

        /// <summary>
        /// A copy of the view's section box, as the host gives: changing it does not change the view.
        /// </summary>
        public BoundingBoxXYZ GetSectionBox() => Copy(_sectionBox);

        public void SetSectionBox(BoundingBoxXYZ boundingBox)
        {
            _sectionBox = Copy(boundingBox);
            IsSectionBoxActive = true;
        }

        private static BoundingBoxXYZ Copy(BoundingBoxXYZ box) =>
            new BoundingBoxXYZ { Min = box.Min, Max = box.Max, Transform = box.Transform, Enabled = box.Enabled };
    }
}
