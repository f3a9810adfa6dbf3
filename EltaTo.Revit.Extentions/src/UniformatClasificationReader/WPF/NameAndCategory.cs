using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.WPF
{
    /// <summary>
    /// An entry of the category choice: a category of the document, shown by its name, or, with no
    /// category, an entry shown by the name given (the one that stands for all categories).
    /// </summary>
    public class NameAndCategory
    {
        private string _name;

        public string Name
        {
            get => _name ?? Cat?.Name;
            set => _name = value;
        }

        public Category Cat { get; set; }
    }
}
