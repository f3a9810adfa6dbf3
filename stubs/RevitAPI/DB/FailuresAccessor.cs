// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailuresAccessor.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailuresAccessor : APIObject
    {
    }
}
