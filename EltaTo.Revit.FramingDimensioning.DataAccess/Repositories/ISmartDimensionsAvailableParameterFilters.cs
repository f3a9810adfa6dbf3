namespace EltaTo.Revit.FramingDimensioning.DataAccess.Repositories
{
    /// <summary>
    /// The parameters that dimensioning rules may filter elements by.
    /// </summary>
    public interface ISmartDimensionsAvailableParameterFilters
    {
    }
}
