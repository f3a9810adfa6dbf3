using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.GeometryAnalyzer.HostModel
{
    /// <summary>
    /// A host (a roof) read as its faces, with the face the user picked on it, if any. For a host
    /// in a linked file TLinked takes its geometry into the current document.
    /// </summary>
    public class HostM
    {
        public HostM(Element hostElement, FaceInfo selectedFace, Transform tLinked)
        {
            HostElement = hostElement;
            TLinked = tLinked;
            HostAllFaces = FaceInfo.GetFacesAll(hostElement)
                .Where(x => x.F != null)
                .Select(x =>
                {
                    x.TLinked = tLinked;
                    return new HostFaceM(x);
                })
                .ToList();
            if (selectedFace != null)
            {
                SelectedFace = HostAllFaces.FirstOrDefault(x => x.FaceI.IsEqualTo(selectedFace, hostElement.Document));
                if (SelectedFace == null)
                {
                    SelectedFace = new HostFaceM(selectedFace);
                    HostAllFaces.Add(SelectedFace);
                }
            }
        }

        public Element HostElement { get; }

        public string Guid => HostElement.UniqueId;

        public Transform TLinked { get; }

        public List<HostFaceM> HostAllFaces { get; }

        public HostFaceM SelectedFace { get; }

        public List<HostFaceM> TopFaces => HostAllFaces.Where(x => x.IsTop).ToList();

        /// <summary>
        /// The first other top face that shares an edge with the face; null when none does.
        /// </summary>
        public HostFaceM GetFirstTopFaceConnectedToFace(HostFaceM face)
        {
            if (face == null)
            {
                return null;
            }

            return TopFaces.FirstOrDefault(x => x.Guid != face.Guid && FaceInfo.GetConnectionEdge(face.FaceI, x.FaceI) != null);
        }
    }
}
