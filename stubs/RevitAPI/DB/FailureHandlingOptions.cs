// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FailureHandlingOptions.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FailureHandlingOptions : APIObject
    {
    }
}
