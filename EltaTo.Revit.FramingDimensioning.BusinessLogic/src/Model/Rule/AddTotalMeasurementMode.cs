namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Which references of the total measurement are added to the detail dimension line.
    /// Unspecified marks settings saved before the mode existed.
    /// </summary>
    public enum AddTotalMeasurementMode
    {
        Unspecified,
        None,
        FirstAndLast
    }
}
