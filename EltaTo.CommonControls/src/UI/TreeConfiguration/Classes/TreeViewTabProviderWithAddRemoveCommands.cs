/*
 * Tab provider whose add and remove commands are enabled by weak boolean functions. Its
 * constructor fills the base class's command fields, so the base's lazy getters never build the
 * unconditioned commands.
 */
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderWithAddRemoveCommands : TreeViewTabProviderWithAddRemove
    {
        readonly WeakFunc<bool> _canAddTab;
        readonly WeakFunc<bool> _canRemoveTab;


        public TreeViewTabProviderWithAddRemoveCommands(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction, WeakFunc<bool> canAddTab, WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction)
        {
            _canAddTab = canAddTab;
            _canRemoveTab = canRemoveTab;
            // Each CanExecute query calls the weak function again. A null canRemoveTab or
            // canAddTab throws when the command is queried.
            _removeTabCommand = new RelayCommand(param => RemoveTab(param), param => _canRemoveTab.Execute());
            _addTabCommand = new RelayCommand(param => AddTab(param), param => _canAddTab.Execute());
        }
    }
}
