// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public ElementType(Document document)
            : base(document)
        {
        }
    }
}
