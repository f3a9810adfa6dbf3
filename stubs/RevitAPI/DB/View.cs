// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.View.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public View(Document document)
            : base(document)
        {
        }
    }
}
