// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Element, the base of everything a document holds. An element
// keeps its parameters, its category, location and extensible-storage entities in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps an element's parameters, extensible-storage entities and other state in in-memory
    /// collections, and gets its id by registering with its document when constructed. Built-in
    /// parameters are made on demand, and their id, category, type and family values are derived
    /// from the element. CopyInto clones the whole record into another document under a new id.
    /// </summary>
    public class Element : IDisposable
    {
        private List<Parameter> _parameters = new List<Parameter>();
        private Dictionary<Guid, Entity> _entities = new Dictionary<Guid, Entity>();
        private string _name = string.Empty;

        public Element(Document document)
        {
            Document = document;
            Id = document != null ? document.AddElement(this) : ElementId.InvalidElementId;
            UniqueId = Guid.NewGuid().ToString() + "-" + Id.Value.ToString("x8");
        }

        public ElementId Id { get; internal set; }

        public string UniqueId { get; set; }

        public Document Document { get; private set; }

        public virtual string Name
        {
            get => _name;
            set => _name = value ?? string.Empty;
        }

        public Category Category { get; set; }

        public Location Location { get; set; }

        public bool IsValidObject { get; internal set; } = true;

        public bool Pinned { get; set; }

        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;

        public ElementId CreatedPhaseId { get; set; } = ElementId.InvalidElementId;

        public ElementId GroupId { get; set; } = ElementId.InvalidElementId;

        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;

        public ElementId AssemblyInstanceId { get; set; } = ElementId.InvalidElementId;

        public WorksetId WorksetId { get; set; } = WorksetId.InvalidWorksetId;

        /// <summary>The element type's id, for elements that have one.</summary>
        public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Hidden in these views.</summary>
        internal HashSet<ElementId> HiddenInViews { get; } = new HashSet<ElementId>();

        /// <summary>Box of the element in model coordinates, when it has one.</summary>
        public BoundingBoxXYZ BoundingBox { get; set; }

        /// <summary>Geometry the element shows.</summary>
        public GeometryElement Geometry { get; set; }

        public ParameterSet Parameters
        {
            get
            {
                var set = new ParameterSet();
                foreach (Parameter parameter in _parameters)
                    set.Insert(parameter);
                return set;
            }
        }

        public IList<Parameter> GetOrderedParameters() => _parameters.ToList();

        /// <summary>A built-in parameter: made on first use, empty until set.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            Parameter parameter = _parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);
            // Revit gives null for a built-in parameter the element does not have, but here any
            // valid built-in parameter is created on first lookup and kept.
            if (parameter == null && parameterId != BuiltInParameter.INVALID)
            {
                parameter = new Parameter(this, new InternalDefinition(parameterId), BuiltInParameters.StorageTypeOf(parameterId));
                _parameters.Add(parameter);
            }

            ElementId derived = DerivedId(parameterId);
            if (derived != null)
                parameter.SetDerived(derived);
            return parameter;
        }

        /// <summary>The values the host keeps itself: the element's id, category, type and family.</summary>
        private ElementId DerivedId(BuiltInParameter parameterId)
        {
            switch (parameterId)
            {
                case BuiltInParameter.ID_PARAM:
                    return Id;
                case BuiltInParameter.ELEM_CATEGORY_PARAM:
                    return Category?.Id ?? ElementId.InvalidElementId;
                case BuiltInParameter.ELEM_TYPE_PARAM:
                    return GetTypeId();
                case BuiltInParameter.ELEM_FAMILY_PARAM:
                    return (this as FamilySymbol)?.Family?.Id ?? (this as FamilyInstance)?.Symbol?.Family?.Id ?? ElementId.InvalidElementId;
                default:
                    return null;
            }
        }

        public Parameter get_Parameter(Definition definition) =>
            definition is InternalDefinition internalDefinition && internalDefinition.BuiltInParameter != BuiltInParameter.INVALID
                ? get_Parameter(internalDefinition.BuiltInParameter)
                : _parameters.FirstOrDefault(p => p.Definition == definition)
                  ?? _parameters.FirstOrDefault(p => definition != null && p.Definition.Name == definition.Name);

        public Parameter get_Parameter(Guid guid) => _parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);

        public Parameter LookupParameter(string name) => _parameters.FirstOrDefault(p => p.Definition.Name == name);

        public IList<Parameter> GetParameters(string name) => _parameters.Where(p => p.Definition.Name == name).ToList();

        /// <summary>Adds a parameter (as the model or a binding gives it to the element).</summary>
        public Parameter AddParameter(Definition definition, StorageType storageType)
        {
            var parameter = new Parameter(this, definition, storageType);
            _parameters.Add(parameter);
            return parameter;
        }

        public virtual ElementId GetTypeId() => TypeId;

        /// <summary>
        /// Whether another type can be assigned: here, an element that has a type.
        /// </summary>
        public bool CanHaveTypeAssigned() => GetTypeId() != null && GetTypeId() != ElementId.InvalidElementId;

        public ElementId ChangeTypeId(ElementId typeId)
        {
            TypeId = typeId;
            return Id;
        }

        public ICollection<ElementId> ChangeTypeId(ICollection<ElementId> elementIds, ElementId typeId)
        {
            foreach (ElementId id in elementIds)
                Document?.GetElement(id)?.ChangeTypeId(typeId);
            return new List<ElementId>(elementIds);
        }

        /// <summary>
        /// Always empty in this stub, unlike Revit, which lists the types the element can be
        /// changed to.
        /// </summary>
        public ICollection<ElementId> GetValidTypes() => new List<ElementId>();

        public Entity GetEntity(Schema schema) =>
            schema != null && _entities.TryGetValue(schema.GUID, out Entity entity) ? new Entity(entity) : new Entity();

        public void SetEntity(Entity entity)
        {
            if (entity == null || !entity.IsValid())
                throw new Exceptions.ArgumentException("The entity is not valid.");
            _entities[entity.SchemaGUID] = new Entity(entity);
        }

        public bool DeleteEntity(Schema schema) => schema != null && _entities.Remove(schema.GUID);

        internal void EraseEntities(Guid schemaGuid) => _entities.Remove(schemaGuid);

        /// <summary>The box given to the element, else the box of its geometry, else of its location; null when it has none.</summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            // The view argument is ignored here, while Revit can give a box that depends on the
            // view.
            if (BoundingBox != null)
                return BoundingBox;
            if (Geometry != null)
                return Geometry.GetBoundingBox();
            switch (Location)
            {
                case LocationPoint point:
                    return new BoundingBoxXYZ { Min = point.Point, Max = point.Point };
                case LocationCurve curve when curve.Curve != null && curve.Curve.IsBound:
                    return GeometryTransforms.BoxOf(new GeometryObject[] { curve.Curve });
                default:
                    return null;
            }
        }

        /// <summary>
        /// The options are ignored here, while Revit builds the geometry according to them.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options) => Geometry;

        /// <summary>The face (of the element's solids) the reference points to, that face's own reference first; null when there is none.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) =>
            reference == null || Geometry == null
                ? null
                : Geometry.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()).OrderByDescending(f => ReferenceEquals(f.Reference, reference))
                    .FirstOrDefault(f => f.Reference != null && f.Reference.EqualTo(reference));

        public bool CanBeHidden(View view) => !(this is View);

        public bool IsHidden(View view) => view != null && HiddenInViews.Contains(view.Id);

        /// <summary>
        /// Always empty in this stub, unlike Revit, which gives the ids of the element's materials.
        /// </summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) => new List<ElementId>();

        /// <summary>The element that owns this one (a host, a group, an assembly), for dependent-element lookups.</summary>
        internal ElementId OwnerOf { get; set; } = ElementId.InvalidElementId;

        /// <summary>A copy of the element with a new id in the document (its document): parameters, entities and location copied.</summary>
        internal Element CopyInto(Document document)
        {
            var copy = (Element)MemberwiseClone();
            copy.Document = document;
            copy.Id = document.AddElement(copy);
            copy.UniqueId = Guid.NewGuid().ToString() + "-" + copy.Id.Value.ToString("x8");
            copy._parameters = _parameters.Select(p => p.CopyFor(copy)).ToList();
            copy._entities = _entities.ToDictionary(e => e.Key, e => new Entity(e.Value));
            copy.Location = Location is LocationCurve curve ? new LocationCurve(curve.Curve) : Location is LocationPoint point ? new LocationPoint(point.Point, point.Rotation) : Location;
            return copy;
        }

        public static ChangeType GetChangeTypeAny() => ChangeType.Any;

        public static ChangeType GetChangeTypeElementAddition() => ChangeType.ElementAddition;

        public static ChangeType GetChangeTypeElementDeletion() => ChangeType.ElementDeletion;

        public static ChangeType GetChangeTypeGeometry() => ChangeType.Geometry;

        public static ChangeType GetChangeTypeParameter(ElementId parameterId) => new ChangeType("Parameter " + parameterId);

        public static ChangeType GetChangeTypeParameter(Parameter parameter) => GetChangeTypeParameter(parameter.Id);

        public void Dispose()
        {
        }
    }
}
