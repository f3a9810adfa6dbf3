// Stand-in for the maker's platform library Ac.AppApi: the caption of a dockable menu group.
namespace Ac.AppApi.Models.Menu
{
    public class DocableMenuGroupDefinition
    {
        public string Text { get; set; }
    }
}
