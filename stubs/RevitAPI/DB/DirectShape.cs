// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DirectShape.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DirectShape : Element
    {
        public DirectShape(Document document)
            : base(document)
        {
        }
    }
}
