// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CategorySet.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CategorySet : APIObject
    {
    }
}
