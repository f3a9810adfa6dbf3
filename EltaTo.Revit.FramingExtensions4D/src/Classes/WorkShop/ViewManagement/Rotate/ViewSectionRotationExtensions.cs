namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    public static class ViewSectionRotationExtensions
    {
        /// <summary>
        /// A half turn the other way, as older settings hold it, is the same half turn.
        /// </summary>
        public static ViewSectionRotation MigrateMinusRotate180IfNeeded(this ViewSectionRotation rotation)
        {
            return rotation == ViewSectionRotation.MinusRotate180 ? ViewSectionRotation.Rotate180 : rotation;
        }
    }
}
