// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ExtensibleStorage.Schema.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema : APIObject
    {
    }
}
