// Stand-in for the host API (RevitAPI): Autodesk.Revit.Creation.ItemFactoryBase, creation methods shared by projects and families.
namespace Autodesk.Revit.Creation
{
    public class ItemFactoryBase
    {
        internal ItemFactoryBase(Autodesk.Revit.DB.Document document)
        {
            Owner = document;
        }

        /// <summary>The document the created elements go into.</summary>
        internal Autodesk.Revit.DB.Document Owner { get; }
    }
}
