// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.TableView, a view shown as a table.
namespace Autodesk.Revit.DB
{
    public class TableView : View
    {
        public TableView(Document document)
            : base(document)
        {
        }
    }
}
