// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TableView.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TableView : View
    {
        public TableView(Document document)
            : base(document)
        {
        }
    }
}
