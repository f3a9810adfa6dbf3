// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.ViewActivatedEventArgs.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : Autodesk.Revit.DB.Events.RevitAPIPostEventArgs
    {
    }
}
