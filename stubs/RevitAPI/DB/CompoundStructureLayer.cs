// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CompoundStructureLayer.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CompoundStructureLayer : APIObject
    {
    }
}
