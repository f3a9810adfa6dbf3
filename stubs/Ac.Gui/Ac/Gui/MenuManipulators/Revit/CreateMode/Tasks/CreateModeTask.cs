// Stand-in for the maker's platform library Ac.Gui (Ac.Gui.MenuManipulators.Revit.CreateMode.Tasks): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Gui.MenuManipulators.Revit.CreateMode.Tasks
{
    public class CreateModeTask
    {
    }
}
