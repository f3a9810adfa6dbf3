// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Categories.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Categories : APIObject
    {
    }
}
