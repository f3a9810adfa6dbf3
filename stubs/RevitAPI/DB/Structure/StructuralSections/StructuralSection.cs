// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Structure.StructuralSections.StructuralSection.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Structure.StructuralSections
{
    public abstract class StructuralSection : APIObject
    {
    }
}
