// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.PartMaker.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class PartMaker : Element
    {
        public PartMaker(Document document)
            : base(document)
        {
        }
    }
}
