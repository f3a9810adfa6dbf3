// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Material, a material.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        public Material(Document document)
            : base(document)
        {
        }

        public Color Color { get; set; } = new Color(127, 127, 127);

        public string MaterialClass { get; set; } = string.Empty;

        /// <summary>
        /// No name check here; Revit throws on a duplicate or invalid name.
        /// </summary>
        public static ElementId Create(Document document, string name) => new Material(document) { Name = name }.Id;
    }
}
