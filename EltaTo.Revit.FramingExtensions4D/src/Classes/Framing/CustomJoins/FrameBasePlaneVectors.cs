using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// The two axes of a frame's base plane at one point: X across the host, Y along it.
    /// </summary>
    public class FrameBasePlaneVectors
    {
        public FrameBasePlaneVectors(XYZ xVector, XYZ yVector)
        {
            XVector = xVector;
            YVector = yVector;
        }

        public XYZ XVector { get; }

        public XYZ YVector { get; }
    }
}
