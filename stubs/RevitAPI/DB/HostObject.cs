// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.HostObject.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        public HostObject(Document document)
            : base(document)
        {
        }
    }
}
