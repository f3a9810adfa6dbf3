// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.RevitAPIPreDocEventArgs.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Events
{
    public class RevitAPIPreDocEventArgs : RevitAPIPreEventArgs
    {
    }
}
