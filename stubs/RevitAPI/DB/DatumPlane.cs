// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DatumPlane.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DatumPlane : Element
    {
        public DatumPlane(Document document)
            : base(document)
        {
        }
    }
}
