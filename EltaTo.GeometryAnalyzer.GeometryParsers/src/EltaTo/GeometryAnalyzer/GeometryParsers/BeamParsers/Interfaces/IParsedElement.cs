namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// An element whose geometry has been parsed.
    /// </summary>
    public interface IParsedElement
    {
    }
}
