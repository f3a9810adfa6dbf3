// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DataStorage.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class DataStorage : Element
    {
        public DataStorage(Document document)
            : base(document)
        {
        }
    }
}
