namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Gathers the cuts an element may have before they are parsed.
    /// </summary>
    public interface ICutsPrecollector
    {
    }
}
