// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Visual.Asset.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Visual
{
    public class Asset : APIObject
    {
    }
}
