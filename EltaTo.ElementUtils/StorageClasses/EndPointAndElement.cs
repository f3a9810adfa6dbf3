using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.StorageClasses
{
    /// <summary>
    /// An element with one of its two ends (0 the start, 1 the end of its location curve).
    /// </summary>
    public class EndPointAndElement<T> where T : Element
    {
        public EndPointAndElement(int endPoint, T element)
        {
            EndPoint = endPoint;
            Element = element;
        }

        public int EndPoint { get; }

        public T Element { get; }
    }
}
