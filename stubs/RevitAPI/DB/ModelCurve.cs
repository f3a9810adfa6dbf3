// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ModelCurve.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ModelCurve : CurveElement
    {
        public ModelCurve(Document document)
            : base(document)
        {
        }
    }
}
