// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveArray.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : APIObject
    {
    }
}
