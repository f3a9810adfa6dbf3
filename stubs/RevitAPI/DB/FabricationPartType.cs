// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationPartType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
        public FabricationPartType(Document document)
            : base(document)
        {
        }
    }
}
