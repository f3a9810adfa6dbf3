// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MEPCurveType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MEPCurveType : HostObjAttributes
    {
        public MEPCurveType(Document document)
            : base(document)
        {
        }
    }
}
