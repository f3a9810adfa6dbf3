namespace EltaTo.Geometry.Models
{
    /// <summary>
    /// How the edges of two faces lie along the line where the faces meet: each face has the whole
    /// line as an edge (equal), or at least one face's edge covers only a part of it (touches).
    /// </summary>
    public enum CurvesConnectionType
    {
        equal,
        touches
    }
}
