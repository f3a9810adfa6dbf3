// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationConfiguration.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration : APIObject
    {
    }
}
