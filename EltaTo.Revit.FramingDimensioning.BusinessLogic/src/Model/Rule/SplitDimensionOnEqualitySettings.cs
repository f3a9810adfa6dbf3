namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings for splitting a dimension line where its segments are equal; carried with each
    /// measurement and stored on the dimension.
    /// </summary>
    public class SplitDimensionOnEqualitySettings
    {
    }
}
