// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Category.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Category : APIObject
    {
    }
}
