// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.AddInId.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class AddInId : APIObject
    {
    }
}
