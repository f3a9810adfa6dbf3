using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element offered in a list (a type, a view template, a sheet, ...), or none: its element,
    /// id and name, the configuration and assembly a sheet was made for, and a sheet's number.
    /// </summary>
    public class ElementAndIdAndName
    {
        public ElementAndIdAndName(Element elem, ElementId elementId, string name)
        {
            Elem = elem;
            ElementID = elementId;
            Name = name;
        }

        public ElementAndIdAndName(Element elem)
            : this(elem, elem.Id, elem.Name)
        {
        }

        public Element Elem { get; set; }

        public ElementId ElementID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The name of the configuration a sheet or view was made by.
        /// </summary>
        public string AditionalData { get; set; }

        public string AssemblyName { get; set; }

        /// <summary>
        /// The sheet number when the element is a sheet, else null.
        /// </summary>
        public string Number => (Elem as ViewSheet)?.SheetNumber;

        /// <summary>
        /// A sheet shows its number before its name.
        /// </summary>
        public string DisplayName => Number == null ? Name : Number + " - " + Name;
    }
}
