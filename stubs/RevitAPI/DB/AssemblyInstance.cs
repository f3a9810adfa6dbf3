// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.AssemblyInstance.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AssemblyInstance : Element
    {
        public AssemblyInstance(Document document)
            : base(document)
        {
        }
    }
}
