/*
 * Pairs a computed girder location curve with an error message text.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes
{
    public class GirderLocationCalculationResult
    {
        public Curve LC { get; set; }

        public string ErrorMessage { get; set; }

    }
}
