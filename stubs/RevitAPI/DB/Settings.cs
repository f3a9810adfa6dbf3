// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Settings, the settings of a document.
namespace Autodesk.Revit.DB
{
    public class Settings : APIObject
    {
        public Categories Categories { get; } = new Categories();
    }
}
