// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIDocument.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
    }
}
