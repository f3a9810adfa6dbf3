namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How a rule measures shared nested elements. A field, so a combo box can set it by reference.
    /// </summary>
    public class FilterNestedElementsConfiguration
    {
        public NestedElementsFiltering NestedElementsMeasurementType = NestedElementsFiltering.AsSeparate;
    }
}
