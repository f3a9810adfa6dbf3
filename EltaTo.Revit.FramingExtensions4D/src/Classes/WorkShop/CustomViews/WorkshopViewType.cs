namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.CustomViews
{
    /// <summary>
    /// Whether a workshop view is an assembly view or a free section view cut through the model.
    /// </summary>
    public enum WorkshopViewType
    {
        AssemblyView,
        FreeSectionView
    }
}
