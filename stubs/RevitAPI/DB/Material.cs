// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Material.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public Material(Document document)
            : base(document)
        {
        }
    }
}
