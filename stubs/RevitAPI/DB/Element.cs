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

        public string UniqueId { get; set; } = System.Guid.NewGuid().ToString();

        public Category Category { get; set; }

        public Location Location { get; set; }

        private readonly Dictionary<System.Guid, ExtensibleStorage.Entity> _entities = new Dictionary<System.Guid, ExtensibleStorage.Entity>();

        /// <summary>
        /// A copy of the element's entity of the schema, or an invalid entity when it has none.
        /// </summary>
        public ExtensibleStorage.Entity GetEntity(ExtensibleStorage.Schema schema) =>
            schema != null && _entities.TryGetValue(schema.GUID, out ExtensibleStorage.Entity entity)
                ? entity.Copy()
                : new ExtensibleStorage.Entity();

        /// <summary>
        /// Keeps a copy of the entity on the element, replacing the one of the same schema.
        /// </summary>
        public void SetEntity(ExtensibleStorage.Entity entity)
        {
            if (entity == null || !entity.IsValid())
                throw new System.ArgumentException("The entity is not valid.");
            _entities[entity.Schema.GUID] = entity.Copy();
        }

        public bool DeleteEntity(ExtensibleStorage.Schema schema) => schema != null && _entities.Remove(schema.GUID);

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
