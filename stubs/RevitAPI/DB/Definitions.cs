// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Definitions, the shared parameter definitions of a group.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Definitions : APIObject, IEnumerable<Definition>
    {
        private readonly List<ExternalDefinition> _items = new List<ExternalDefinition>();

        public Definition get_Item(string name) => _items.FirstOrDefault(d => d.Name == name);

        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (get_Item(options.Name) != null)
                throw new Exceptions.ArgumentException("A definition of that name is in the group already.");
            var definition = new ExternalDefinition(options.Name, options.Type, options.GUID);
            _items.Add(definition);
            return definition;
        }

        public IEnumerator<Definition> GetEnumerator() => _items.Cast<Definition>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
