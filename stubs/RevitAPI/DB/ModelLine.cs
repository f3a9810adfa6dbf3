// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ModelLine.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ModelLine : ModelCurve
    {
        public ModelLine(Document document)
            : base(document)
        {
        }
    }
}
