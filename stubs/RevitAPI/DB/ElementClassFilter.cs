// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementClassFilter, passes elements of a class (or a subclass of it).
using System;

namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementQuickFilter
    {
        public ElementClassFilter(Type type)
            : this(type, false)
        {
        }

        public ElementClassFilter(Type type, bool inverted)
            : base(inverted)
        {
            ElementClass = type;
        }

        public Type ElementClass { get; }

        internal override bool Matches(Element element) => ElementClass.IsInstanceOfType(element);
    }
}
