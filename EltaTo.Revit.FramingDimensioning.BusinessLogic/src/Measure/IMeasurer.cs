using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Gathers the references of one element along an order direction.
    /// </summary>
    public interface IMeasurer
    {
        Measurement Measure(Element element, XYZ orderDirection);
    }
}
