// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.MultiReferenceAnnotation.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class MultiReferenceAnnotation : Element
    {
        public MultiReferenceAnnotation(Document document)
            : base(document)
        {
        }
    }
}
