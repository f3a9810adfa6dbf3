// Stand-in for the maker's platform library Ac.AppApi: the menu of the platform's dockable pane, as
// groups in the order they were added.
using System.Collections.Generic;

namespace Ac.AppApi.Models.Menu
{
    public class DocableMenu
    {
        public List<DocableMenuGroup> MenuGroups { get; } = new List<DocableMenuGroup>();
    }
}
