// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.HostObjAttributes.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class HostObjAttributes : ElementType
    {
        public HostObjAttributes(Document document)
            : base(document)
        {
        }
    }
}
