// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementCategoryFilter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementCategoryFilter : ElementQuickFilter
    {
    }
}
