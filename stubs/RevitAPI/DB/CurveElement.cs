// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveElement.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveElement : Element
    {
        public CurveElement(Document document)
            : base(document)
        {
        }
    }
}
