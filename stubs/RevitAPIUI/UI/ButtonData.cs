// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ButtonData.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class ButtonData : RibbonItemData
    {
    }
}
