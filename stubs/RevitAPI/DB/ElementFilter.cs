// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementFilter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : APIObject
    {
        /// <summary>
        /// Whether the element passes; a filter that does not say lets every element pass.
        /// </summary>
        public virtual bool PassesFilter(Element element) => true;
    }
}
