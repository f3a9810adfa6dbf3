// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Visual.AssetProperty.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Visual
{
    public class AssetProperty : APIObject
    {
    }
}
