// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationService.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationService : APIObject
    {
    }
}
