using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// The text note types of a document.
    /// </summary>
    public static class TextNoteUtils
    {
        public static List<TextNoteType> GetAllTextNoteTypes(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(TextNoteType)).Cast<TextNoteType>().ToList();
        }
    }
}
