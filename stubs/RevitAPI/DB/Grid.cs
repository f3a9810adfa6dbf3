// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Grid.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Grid : DatumPlane
    {
        public Grid(Document document)
            : base(document)
        {
        }
    }
}
