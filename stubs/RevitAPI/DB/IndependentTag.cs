// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.IndependentTag.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        public IndependentTag(Document document)
            : base(document)
        {
        }
    }
}
