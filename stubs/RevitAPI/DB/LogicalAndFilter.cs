// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LogicalAndFilter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class LogicalAndFilter : ElementLogicalFilter
    {
    }
}
