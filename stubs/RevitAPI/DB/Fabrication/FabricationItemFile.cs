// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Fabrication.FabricationItemFile.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationItemFile : APIObject
    {
    }
}
