// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Connector.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Connector : APIObject
    {
    }
}
