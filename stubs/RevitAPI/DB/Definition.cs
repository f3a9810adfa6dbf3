// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Definition.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Definition : APIObject
    {
    }
}
