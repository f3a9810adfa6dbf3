// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BindingMap, the parameters bound to categories of a document.
// Binding a definition gives the parameter to the document's elements of those categories (to the instances for an
// instance binding).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class BindingMap : APIObject
    {
        private readonly Document _document;
        private readonly Dictionary<Definition, ElementBinding> _bindings = new Dictionary<Definition, ElementBinding>();

        public BindingMap(Document document)
        {
            _document = document;
        }

        public bool Insert(Definition definition, ElementBinding binding, ForgeTypeId groupTypeId)
        {
            if (_bindings.ContainsKey(definition))
                return false;
            definition.GroupTypeId = groupTypeId ?? new ForgeTypeId();
            _bindings[definition] = binding;

            var categoryIds = binding.Categories.Cast<Category>().Select(c => c.Id).ToList();
            // Only elements already in the document get the parameter; in Revit, elements of the
            // bound categories created later also have it.
            foreach (Element element in _document.AllElements.ToList())
            {
                if (element.Category == null || !categoryIds.Contains(element.Category.Id))
                    continue;
                if (binding is InstanceBinding == element is ElementType)
                    continue;
                if (element.get_Parameter(definition) == null)
                    element.AddParameter(definition, StorageTypeOf(definition.GetDataType()));
            }
            return true;
        }

        public bool Contains(Definition definition) => _bindings.ContainsKey(definition);

        public DefinitionBindingMapIterator ForwardIterator() => new DefinitionBindingMapIterator(_bindings);

        private static StorageType StorageTypeOf(ForgeTypeId dataType)
        {
            if (dataType == SpecTypeId.String.Text)
                return StorageType.String;
            if (dataType == SpecTypeId.Int.Integer || dataType == SpecTypeId.Boolean.YesNo)
                return StorageType.Integer;
            return StorageType.Double;
        }
    }
}
