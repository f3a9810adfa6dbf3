// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationPart.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationPart : Element
    {
        public FabricationPart(Document document)
            : base(document)
        {
        }
    }
}
