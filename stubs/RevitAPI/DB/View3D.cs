// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.View3D.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        public View3D(Document document)
            : base(document)
        {
        }
    }
}
