using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
{
    /// <summary>
    /// Common ground of the tenon cuts that a dovetail or rounded tenon detail makes.
    /// </summary>
    public interface IDovetailTenonBaseCut
    {
        XYZ Point { get; set; }
    }
}
