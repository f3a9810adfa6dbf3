namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    /// <summary>
    /// Creates the builder that measures elements as a configuration says.
    /// </summary>
    public interface IElementMeasureBuilderFactory<in TConfiguration>
    {
        IElementMeasureBuilder Create(TConfiguration configuration);
    }
}
