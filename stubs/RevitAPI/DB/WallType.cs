// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.WallType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class WallType : HostObjAttributes
    {
        public WallType(Document document)
            : base(document)
        {
        }
    }
}
