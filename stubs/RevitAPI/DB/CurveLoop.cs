// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CurveLoop.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : APIObject
    {
    }
}
