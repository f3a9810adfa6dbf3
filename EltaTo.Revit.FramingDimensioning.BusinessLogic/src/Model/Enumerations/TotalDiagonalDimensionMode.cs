namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// How the diagonal between the ends of the total measurements is dimensioned.
    /// </summary>
    public enum TotalDiagonalDimensionMode
    {
        None
    }
}
