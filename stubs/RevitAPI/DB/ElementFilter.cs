// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementFilter, the base of element filters.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : APIObject
    {
        protected ElementFilter(bool inverted = false)
        {
            Inverted = inverted;
        }

        public bool Inverted { get; }

        public bool PassesFilter(Element element) => element != null && Matches(element) != Inverted;

        public bool PassesFilter(Document document, ElementId id) => PassesFilter(document.GetElement(id));

        /// <summary>Whether the element meets the filter's test before inversion.</summary>
        internal abstract bool Matches(Element element);
    }
}
