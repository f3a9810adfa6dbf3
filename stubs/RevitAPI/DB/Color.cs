// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Color.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Color : APIObject
    {
    }
}
