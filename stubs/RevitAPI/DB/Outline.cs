// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Outline.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Outline : APIObject
    {
    }
}
