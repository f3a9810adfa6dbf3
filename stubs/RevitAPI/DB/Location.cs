// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Location.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Location : APIObject
    {
    }
}
