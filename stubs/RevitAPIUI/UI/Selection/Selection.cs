// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Selection.Selection.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    public class Selection
    {
    }
}
