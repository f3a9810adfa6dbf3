// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Fabrication.FabricationItemFile.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationItemFile : APIObject
    {
    }
}
