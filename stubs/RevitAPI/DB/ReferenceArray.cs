// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ReferenceArray.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : APIObject
    {
    }
}
