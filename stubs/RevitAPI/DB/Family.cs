// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Family.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public Family(Document document)
            : base(document)
        {
        }
    }
}
