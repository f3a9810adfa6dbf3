// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SpatialElementTag.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SpatialElementTag : Element
    {
        public SpatialElementTag(Document document)
            : base(document)
        {
        }
    }
}
