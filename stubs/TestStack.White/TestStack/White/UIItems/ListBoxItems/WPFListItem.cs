// Stand-in for the package TestStack.White, not served here (TestStack.White.UIItems.ListBoxItems): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace TestStack.White.UIItems.ListBoxItems
{
    public class WPFListItem
    {
    }
}
