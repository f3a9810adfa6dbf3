// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.RoofBase.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class RoofBase : HostObject
    {
        public RoofBase(Document document)
            : base(document)
        {
        }
    }
}
