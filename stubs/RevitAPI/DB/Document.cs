// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Document, a model that keeps its elements in memory and hands
// out their ids.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public class Document : IDisposable
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1;
        private ProjectInfo _projectInformation;
        private Creation.Document _create;

        public Document()
            : this(null)
        {
        }

        public Document(Application application)
        {
            Application = application ?? new Application();
            Application.Documents.Insert(this);
        }

        public Application Application { get; }

        public Creation.Document Create => _create ?? (_create = new Creation.Document(this));

        private BindingMap _parameterBindings;

        /// <summary>The parameters bound to categories of the document.</summary>
        public BindingMap ParameterBindings => _parameterBindings ?? (_parameterBindings = new BindingMap(this));

        public string Title { get; set; } = "Project1";

        public string PathName { get; set; } = string.Empty;

        public bool IsFamilyDocument { get; set; }

        public bool IsLinked { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsModified { get; internal set; }

        public bool IsValidObject { get; private set; } = true;

        /// <summary>True while a transaction (or group's transaction) is open on the document.</summary>
        public bool IsModifiable => OpenTransactions > 0;

        internal int OpenTransactions { get; set; }

        internal int OpenTransactionGroups { get; set; }

        public View ActiveView { get; set; }

        public Settings Settings { get; } = new Settings();

        /// <summary>Joins and cuts between elements.</summary>
        internal ElementRelations Relations { get; } = new ElementRelations();

        public DisplayUnit DisplayUnitSystem { get; set; } = DisplayUnit.METRIC;

        public Family OwnerFamily { get; set; }

        public ProjectInfo ProjectInformation => _projectInformation ?? (_projectInformation = new ProjectInfo(this) { Name = "Project Information" });

        /// <summary>Every element the document holds, in id order.</summary>
        public IEnumerable<Element> AllElements => _elements.Values.Where(e => e.IsValidObject).OrderBy(e => e.Id.Value);

        /// <summary>The id the next element added gets; the host sets it to keep the ids of a model it reads.</summary>
        public long NextElementId
        {
            get => _nextId;
            set => _nextId = value;
        }

        internal ElementId AddElement(Element element)
        {
            var id = new ElementId(_nextId++);
            _elements[id] = element;
            IsModified = true;
            return id;
        }

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id, out Element element) && element.IsValidObject ? element : null;

        public Element GetElement(string uniqueId) => AllElements.FirstOrDefault(e => e.UniqueId == uniqueId);

        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            var deleted = new List<ElementId>();
            var queue = new Queue<ElementId>(elementIds);
            while (queue.Count > 0)
            {
                ElementId id = queue.Dequeue();
                Element element = GetElement(id);
                if (element == null || deleted.Contains(id))
                    continue;
                element.IsValidObject = false;
                deleted.Add(id);
                // Elements hosted by or owned by a deleted element go with it, the members of a deleted group and the
                // instances of a deleted group type too.
                foreach (Element dependent in AllElements.Where(e => e.OwnerOf == id || e.GroupId == id || (element is GroupType && e.TypeId == id)).ToList())
                    queue.Enqueue(dependent.Id);
            }

            if (deleted.Count > 0)
                IsModified = true;
            return deleted;
        }

        /// <summary>Removes the schema's entities from every element of the document; the schema stays known to the session.</summary>
        public void EraseSchemaAndAllEntities(ExtensibleStorage.Schema schema)
        {
            foreach (Element element in AllElements)
                element.EraseEntities(schema.GUID);
            IsModified = true;
        }

        /// <summary>The space whose box holds the point (spaces have no boundaries here).</summary>
        public Mechanical.Space GetSpaceAtPoint(XYZ point) => SpatialAt<Mechanical.Space>(point);

        public Mechanical.Space GetSpaceAtPoint(XYZ point, Phase phase) => SpatialAt<Mechanical.Space>(point);

        /// <summary>The room whose box holds the point (rooms have no boundaries here).</summary>
        public Architecture.Room GetRoomAtPoint(XYZ point) => SpatialAt<Architecture.Room>(point);

        private T SpatialAt<T>(XYZ point)
            where T : SpatialElement =>
            AllElements.OfType<T>().FirstOrDefault(e => e.BoundingBox != null && Outline.Of(e.BoundingBox).Contains(point, 0.0));

        public void Regenerate()
        {
        }

        public StorageType get_TypeOfStorage(BuiltInParameter parameterId) => BuiltInParameters.StorageTypeOf(parameterId);

        public Units GetUnits() => new Units(DisplayUnitSystem == DisplayUnit.METRIC ? UnitSystem.Metric : UnitSystem.Imperial);

        public bool LoadFamily(string filename) => LoadFamily(filename, out Family _);

        public bool LoadFamily(string filename, out Family family)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(filename);
            family = AllElements.OfType<Family>().FirstOrDefault(f => f.Name == name);
            if (family != null)
                return false;
            if (!System.IO.File.Exists(filename))
            {
                family = null;
                return false;
            }

            family = new Family(this) { Name = name };
            return true;
        }

        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family) => LoadFamily(filename, out family);

        public bool LoadFamilySymbol(string filename, string name) => LoadFamilySymbol(filename, name, out FamilySymbol _);

        public bool LoadFamilySymbol(string filename, string name, out FamilySymbol symbol)
        {
            string familyName = System.IO.Path.GetFileNameWithoutExtension(filename);
            symbol = AllElements.OfType<FamilySymbol>().FirstOrDefault(s => s.Name == name && s.FamilyName == familyName);
            if (symbol != null)
                return false;
            if (!LoadFamily(filename, out Family family) && family == null)
                return false;
            family = family ?? AllElements.OfType<Family>().First(f => f.Name == familyName);
            symbol = new FamilySymbol(this) { Name = name, Family = family };
            return true;
        }

        public bool LoadFamilySymbol(string filename, string name, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol) =>
            LoadFamilySymbol(filename, name, out symbol);

        public Family LoadFamily(Document targetDocument) => targetDocument.AllElements.OfType<Family>().FirstOrDefault(f => f.Name == Title)
            ?? new Family(targetDocument) { Name = Title };

        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions) => LoadFamily(targetDocument);

        public bool Close() => Close(true);

        public bool Close(bool saveModified)
        {
            if (!Application.CloseDocument(this))
                return false;
            IsValidObject = false;
            return true;
        }

        public void Save() => IsModified = false;

        /// <summary>Writes the file (empty: the stand-in has no file format) and keeps the document in the session for its path.</summary>
        public void SaveAs(string filepath)
        {
            System.IO.File.WriteAllBytes(filepath, new byte[0]);
            PathName = filepath;
            Title = System.IO.Path.GetFileNameWithoutExtension(filepath);
            IsModified = false;
            Application.KeepSaved(this);
        }

        /// <summary>Open again in its application after a close.</summary>
        internal void Reopen()
        {
            IsValidObject = true;
            Application.Documents.Insert(this);
        }

        public void SaveAs(string filepath, SaveAsOptions options) => SaveAs(filepath);

        public bool Equals(Document other) => ReferenceEquals(this, other);

        public void Dispose()
        {
        }
    }
}
