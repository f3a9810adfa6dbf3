// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.RoofType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class RoofType : HostObjAttributes
    {
        public RoofType(Document document)
            : base(document)
        {
        }
    }
}
