using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    /// <summary>
    /// The step of a lookup builder that takes how far, and which way, the part's outline is
    /// extruded to make the search solid; it hands back the builder for the search itself.
    /// </summary>
    public interface ISetExtrusionData<out T>
    {
        T SetExtrusionData(XYZ extrusionDirection, double extrusionDepth);
    }
}
