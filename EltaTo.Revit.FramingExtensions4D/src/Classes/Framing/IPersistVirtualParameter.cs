using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Stores on an element the values of the parameters that the framing tool keeps for it.
    /// </summary>
    public interface IPersistVirtualParameter
    {
        void PersistVirtualParameters(Element element);
    }
}
