using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element offered in a list, by its id and name.
    /// </summary>
    public class ElementIdAndName
    {
        public ElementIdAndName(ElementId elementId, string name)
        {
            ElementID = elementId;
            Name = name;
        }

        public ElementId ElementID { get; set; }

        public string Name { get; set; }
    }
}
