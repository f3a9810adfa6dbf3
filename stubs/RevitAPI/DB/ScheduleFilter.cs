// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleFilter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ScheduleFilter : APIObject
    {
    }
}
