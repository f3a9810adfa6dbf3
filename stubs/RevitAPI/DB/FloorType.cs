// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FloorType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FloorType : HostObjAttributes
    {
        public FloorType(Document document)
            : base(document)
        {
        }
    }
}
