// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationServiceButton.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationServiceButton : APIObject
    {
    }
}
