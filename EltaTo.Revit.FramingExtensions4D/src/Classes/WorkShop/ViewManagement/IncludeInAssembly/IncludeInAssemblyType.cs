namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly
{
    /// <summary>
    /// What goes into an assembly beside the picked elements: the families nested in and hosted by
    /// them, or nothing more (the elements are left as they are).
    /// </summary>
    public enum IncludeInAssemblyType
    {
        NestedAndHostedFamilies,
        LeaveAsItIs
    }
}
