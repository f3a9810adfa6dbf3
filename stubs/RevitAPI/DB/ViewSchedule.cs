// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ViewSchedule.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ViewSchedule : TableView
    {
        public ViewSchedule(Document document)
            : base(document)
        {
        }
    }
}
