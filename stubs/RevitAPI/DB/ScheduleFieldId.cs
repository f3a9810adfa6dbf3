// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ScheduleFieldId.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ScheduleFieldId : APIObject
    {
    }
}
