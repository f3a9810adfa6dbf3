// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.Events.DialogBoxShowingEventArgs.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : Autodesk.Revit.DB.Events.RevitAPIPreEventArgs
    {
    }
}
