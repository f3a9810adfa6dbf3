// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSection.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public ViewSection(Document document)
            : base(document)
        {
        }
    }
}
