using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The element that hosts another one (null when it has no host).
    /// </summary>
    public class HostData
    {
        public HostData(Element hostElement)
        {
            HostElement = hostElement;
        }

        public Element HostElement { get; }
    }
}
