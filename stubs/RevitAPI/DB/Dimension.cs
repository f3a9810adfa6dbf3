// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Dimension.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Dimension : Element
    {
        public Dimension(Document document)
            : base(document)
        {
        }
    }
}
