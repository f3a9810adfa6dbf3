namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Records on a beam the cuts that the detail elements linked to it make.
    /// </summary>
    public interface ICutsByDetailOnBeamCollector
    {
    }
}
