// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Transaction.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Transaction : APIObject
    {
    }
}
