// Stand-in for the maker's platform library Ac.AppApi: a group of the dockable menu, with its caption
// and items.
using System.Collections.Generic;

namespace Ac.AppApi.Models.Menu
{
    public class DocableMenuGroup
    {
        public DocableMenuGroupDefinition Definition { get; } = new DocableMenuGroupDefinition();

        public List<DockableMenuItem> MenuItems { get; } = new List<DockableMenuItem>();
    }
}
