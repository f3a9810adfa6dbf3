// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Mechanical.Duct.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct : MEPCurve
    {
        public Duct(Document document)
            : base(document)
        {
        }
    }
}
