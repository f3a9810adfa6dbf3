// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ConnectorManager.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ConnectorManager : APIObject
    {
    }
}
