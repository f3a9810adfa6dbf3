/*
 * A prefix choice that adds nothing: it returns an empty string for any element, so
 * FileNameProvider omits both the prefix and the separator.
 */
using Autodesk.Revit.DB;

namespace EltaTo.CncUtils.Model.FileNamimg.Providers
{
    public class EmptyNameProvider : INameProvider<Element>
    {
        public string Provide(Element item)
        {
            return "";
        }

        public string Name { get; set; } = "None";
        public string Guid { get; set; } = "991A5130-B7CD-4786-A564-9889F85808DD";
    }
}
