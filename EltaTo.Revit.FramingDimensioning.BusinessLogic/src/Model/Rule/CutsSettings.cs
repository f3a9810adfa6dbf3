namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// How cuts of an element are dimensioned by the element rule; rules saved by older versions
    /// have none.
    /// </summary>
    public class CutsSettings
    {
    }
}
