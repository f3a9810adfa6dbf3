// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSheet.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ViewSheet : View
    {
        public ViewSheet(Document document)
            : base(document)
        {
        }
    }
}
