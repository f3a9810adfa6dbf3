// Stand-in for the maker's platform library Ac.Gui (Ac.Gui.Settings): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Ac.Gui.Settings
{
    public static class SettingsManager
    {
    }
}
