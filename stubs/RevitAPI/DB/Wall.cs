// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Wall.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public Wall(Document document)
            : base(document)
        {
        }
    }
}
