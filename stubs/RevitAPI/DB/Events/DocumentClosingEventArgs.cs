// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Events.DocumentClosingEventArgs.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentClosingEventArgs : RevitAPIPreDocEventArgs
    {
    }
}
