// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Element, the base of everything a document holds.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Element : System.IDisposable
    {
        public Element(Document document)
        {
            Document = document;
            Id = document != null ? document.AddElement(this) : ElementId.InvalidElementId;
        }

        public ElementId Id { get; internal set; }

        public Document Document { get; }

        public virtual string Name { get; set; } = string.Empty;

        public bool IsValidObject { get; internal set; } = true;

        private readonly List<Parameter> _parameters = new List<Parameter>();

        internal void AddParameter(Parameter parameter) => _parameters.Add(parameter);

        /// <summary>
        /// The element's built-in parameter, or null when it has none of that id.
        /// </summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameterId == BuiltInParameter.INVALID
                ? null
                : _parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);

        /// <summary>
        /// Every parameter of the given name.
        /// </summary>
        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition?.Name == name).ToList();

        public void Dispose()
        {
        }
    }
}
