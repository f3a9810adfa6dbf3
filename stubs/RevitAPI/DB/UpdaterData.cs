// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UpdaterData.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class UpdaterData : APIObject
    {
    }
}
