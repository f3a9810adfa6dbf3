// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DataStorage, an element that only carries extensible-storage data.
namespace Autodesk.Revit.DB
{
    public class DataStorage : Element
    {
        public DataStorage(Document document)
            : base(document)
        {
        }

        public static DataStorage Create(Document document) => new DataStorage(document);
    }
}
