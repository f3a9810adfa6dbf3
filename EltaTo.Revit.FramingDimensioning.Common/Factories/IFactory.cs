namespace EltaTo.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Creates a TResult from a TArgument.
    /// </summary>
    public interface IFactory<out TResult, in TArgument>
    {
        TResult Create(TArgument argument);
    }
}
