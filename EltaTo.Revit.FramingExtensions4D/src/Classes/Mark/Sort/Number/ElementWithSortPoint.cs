namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number
{
    /// <summary>
    /// An element with the point it is sorted by (the start of its location curve, or null when it
    /// has none).
    /// </summary>
    public class ElementWithSortPoint<TPoint, TElement>
    {
        public ElementWithSortPoint(TPoint point, TElement element)
        {
            Point = point;
            Element = element;
        }

        public TPoint Point { get; }

        public TElement Element { get; }
    }
}
