// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TextNoteType.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class TextNoteType : ElementType
    {
        public TextNoteType(Document document)
            : base(document)
        {
        }
    }
}
