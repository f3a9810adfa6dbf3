// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FamilyInstance.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyInstance : Instance
    {
        public FamilyInstance(Document document)
            : base(document)
        {
        }
    }
}
