// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Group.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Group : Element
    {
        public Group(Document document)
            : base(document)
        {
        }
    }
}
