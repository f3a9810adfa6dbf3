// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilySymbol.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilySymbol : InsertableObject
    {
        public FamilySymbol(Document document)
            : base(document)
        {
        }
    }
}
