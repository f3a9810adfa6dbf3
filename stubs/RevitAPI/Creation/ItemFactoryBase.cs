// Stand-in for the host API (RevitAPI): Autodesk.Revit.Creation.ItemFactoryBase, the base of the host's element factories.
namespace Autodesk.Revit.Creation
{
    public abstract class ItemFactoryBase
    {
    }
}
