namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.Rotate
{
    /// <summary>
    /// The number that tells apart the views of one kind in an assembly view configuration; a new view
    /// takes the first number no view of its kind has.
    /// </summary>
    public enum AssemblyViewViewNumberId
    {
        One,
        Two,
        Three,
        Four,
        Five
    }
}
