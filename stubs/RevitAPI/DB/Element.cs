// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Element, the base of everything a document holds.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Element : System.IDisposable
    {
        private readonly List<Parameter> _parameters = new List<Parameter>();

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

        /// <summary>Id of the element's type; set when the element is placed.</summary>
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The element's geometry, returned whatever the options.</summary>
        public GeometryElement Geometry { get; set; }

        /// <summary>Ids of the materials the element is made of.</summary>
        public List<ElementId> MaterialIds { get; } = new List<ElementId>();

        /// <summary>Instances cutting this element with their voids (InstanceVoidCutUtils).</summary>
        internal List<ElementId> CuttingVoidInstances { get; } = new List<ElementId>();

        /// <summary>Elements cutting this element with their solids (SolidSolidCutUtils).</summary>
        internal List<ElementId> CuttingSolids { get; } = new List<ElementId>();

        public ElementId GetTypeId() => TypeId;

        public GeometryElement get_Geometry(Options options) => Geometry;

        public GeometryObject GetGeometryObjectFromReference(Reference reference) => null;

        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => MaterialIds.ToList();

        /// <summary>The first parameter of the given name, or null.</summary>
        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition?.Name == name);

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
