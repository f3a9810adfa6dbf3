// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SketchPlane.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        public SketchPlane(Document document)
            : base(document)
        {
        }
    }
}
