// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementMulticlassFilter, passes elements of any of the classes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ElementMulticlassFilter : ElementQuickFilter
    {
        private readonly List<Type> _types;

        public ElementMulticlassFilter(IList<Type> typeList)
            : this(typeList, false)
        {
        }

        public ElementMulticlassFilter(IList<Type> typeList, bool inverted)
            : base(inverted)
        {
            _types = typeList.ToList();
        }

        internal override bool Matches(Element element) => _types.Any(t => t.IsInstanceOfType(element));
    }
}
