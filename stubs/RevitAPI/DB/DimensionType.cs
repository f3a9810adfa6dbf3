// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DimensionType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DimensionType : ElementType
    {
        public DimensionType(Document document)
            : base(document)
        {
        }
    }
}
