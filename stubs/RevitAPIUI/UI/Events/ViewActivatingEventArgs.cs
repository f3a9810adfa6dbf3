// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.ViewActivatingEventArgs.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatingEventArgs : Autodesk.Revit.DB.Events.RevitAPIPreEventArgs
    {
    }
}
