// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Solid.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
    }
}
