namespace EltaTo.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// Direction vectors of a frame member or face (its local axes).
    /// </summary>
    public class FrameVectorBase
    {
    }
}
