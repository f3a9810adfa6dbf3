// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Viewport.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Viewport : Element
    {
        public Viewport(Document document)
            : base(document)
        {
        }
    }
}
