// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TransactionGroup.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TransactionGroup : APIObject
    {
    }
}
