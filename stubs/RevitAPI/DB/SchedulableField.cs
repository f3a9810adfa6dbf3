// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.SchedulableField.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SchedulableField : APIObject
    {
    }
}
