// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Parameter.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Parameter : APIObject
    {
    }
}
