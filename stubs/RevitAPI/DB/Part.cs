// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Part.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Part : Element
    {
        public Part(Document document)
            : base(document)
        {
        }
    }
}
