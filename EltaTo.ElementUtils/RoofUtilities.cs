using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The faces of roofs and floors as the host gives them.
    /// </summary>
    public static class RoofUtilities
    {
        /// <summary>
        /// The faces of the host's top (top) or bottom; a shape edited slab or a roof of several
        /// planes gives more than one.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(HostObject host, bool top)
        {
            var result = new FaceArray();
            var references = top ? HostObjectUtils.GetTopFaces(host) : HostObjectUtils.GetBottomFaces(host);
            foreach (Reference reference in references)
            {
                if (host.GetGeometryObjectFromReference(reference) is Face face)
                {
                    result.Append(face);
                }
            }
            return result;
        }
    }
}
