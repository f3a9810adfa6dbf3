// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Level.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Level : DatumPlane
    {
        public Level(Document document)
            : base(document)
        {
        }
    }
}
