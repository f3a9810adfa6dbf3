// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.InsertableObject.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class InsertableObject : ElementType
    {
        public InsertableObject(Document document)
            : base(document)
        {
        }
    }
}
