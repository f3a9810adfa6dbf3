// Stand-in for the package Prism.Wpf, not served here (Prism.Services.Dialogs): the parts import this namespace and call none of its members; this type
// only gives the namespace a member.
namespace Prism.Services.Dialogs
{
    public interface IDialogService
    {
    }
}
