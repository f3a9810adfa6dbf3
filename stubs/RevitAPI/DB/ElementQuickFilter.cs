// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementQuickFilter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class ElementQuickFilter : ElementFilter
    {
    }
}
