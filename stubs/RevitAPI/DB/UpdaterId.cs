// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.UpdaterId.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class UpdaterId : APIObject
    {
    }
}
