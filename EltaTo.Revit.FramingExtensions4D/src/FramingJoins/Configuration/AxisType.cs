namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// The axis letter of a join setup code: X across the frame, Y along it, Z up.
    /// </summary>
    public enum AxisType
    {
        X,
        Y,
        Z
    }
}
