// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.ElementType, the base of element types.
namespace Autodesk.Revit.DB
{
    public class ElementType : Element
    {
        public ElementType(Document document)
            : base(document)
        {
        }

        public virtual string FamilyName { get; set; } = string.Empty;

        /// <summary>
        /// Only the name, category and family name are copied, and the name is never checked; Revit
        /// copies every parameter of the type and throws ArgumentException for a name already in
        /// use.
        /// </summary>
        public virtual ElementType Duplicate(string name)
        {
            var copy = (ElementType)System.Activator.CreateInstance(GetType(), Document);
            copy.Name = name;
            copy.Category = Category;
            copy.FamilyName = FamilyName;
            return copy;
        }

        public System.Drawing.Bitmap GetPreviewImage(System.Drawing.Size size) => new System.Drawing.Bitmap(System.Math.Max(1, size.Width), System.Math.Max(1, size.Height));
    }
}
