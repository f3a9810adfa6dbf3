// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Plumbing.PlumbingUtils, utilities of pipes.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Plumbing
{
    public static class PlumbingUtils
    {
        /// <summary>Breaks the pipe in two at the point; returns the id of the new pipe (from the point to the old end).</summary>
        public static ElementId BreakCurve(Document document, ElementId pipeId, XYZ ptBreak)
        {
            if (!(document.GetElement(pipeId) is Pipe pipe))
                throw new Exceptions.ArgumentException("The element is not a pipe.");
            return pipe.BreakAt(ptBreak);
        }
    }
}
