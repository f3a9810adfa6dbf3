using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.Models
{
    /// <summary>
    /// A face joined to another face, with the edge they share.
    /// </summary>
    public class JoinedFacesInfo
    {
        public FaceInfo JoinedFace { get; set; }
        public Edge JointEdge { get; set; }
    }
}
