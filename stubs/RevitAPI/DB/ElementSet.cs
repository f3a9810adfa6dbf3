// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementSet.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementSet : APIObject
    {
    }
}
