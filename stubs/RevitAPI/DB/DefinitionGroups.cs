// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.DefinitionGroups, the groups of a shared parameter file.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class DefinitionGroups : APIObject, IEnumerable<DefinitionGroup>
    {
        private readonly List<DefinitionGroup> _items = new List<DefinitionGroup>();

        public DefinitionGroup get_Item(string name) => _items.FirstOrDefault(g => g.Name == name);

        public DefinitionGroup Create(string name)
        {
            if (get_Item(name) != null)
                throw new Exceptions.ArgumentException("A group of that name is in the file already.");
            var group = new DefinitionGroup(name);
            _items.Add(group);
            return group;
        }

        public IEnumerator<DefinitionGroup> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
