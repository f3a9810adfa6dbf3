using Autodesk.Revit.DB;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces
{
    /// <summary>
    /// Finds the directions of the four long sides of an element, as a machine sees them.
    /// </summary>
    public interface IPositionVectorsCalculator
    {
        /// <summary>
        /// The side directions of the element, turned by the transform; null when the element has
        /// none.
        /// </summary>
        BeamPositionVectors Calculate(Element element, Transform transform);
    }
}
