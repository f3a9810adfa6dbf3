namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How the elements nested in a family are measured: each on its own, or as the element they
    /// are nested in.
    /// </summary>
    public enum NestedElementsFiltering
    {
        AsSeparate,
        AsMainElement
    }
}
