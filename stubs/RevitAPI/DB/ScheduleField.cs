// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleField.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ScheduleField : APIObject
    {
    }
}
