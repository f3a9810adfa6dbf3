/*
 * Tab provider whose add and remove commands hand the provider itself to weak actions supplied by
 * the owner. Each command is created lazily on first read, unless a setter or a derived
 * constructor has already filled its field.
 */
using System.Windows.Input;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace EltaTo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderWithAddRemove : TreeViewTabProviderBase
    {
        /// <summary>
        /// The actions are weak references, so the provider does not hold the owner alive.
        /// </summary>
        public WeakAction<TreeViewTabProviderWithAddRemove> AddTabAction { get; set; }
        public WeakAction<TreeViewTabProviderWithAddRemove> RemoveTabAction { get; set; }

        protected ICommand _addTabCommand;
        protected ICommand _removeTabCommand;

        public ICommand AddTabCommand
        {
            get
            {
                // The command is built only while the field is null. A derived class that fills
                // the field in its constructor bypasses this branch.
                if (_addTabCommand == null)
                {
                    // No CanExecute predicate is given here.
                    _addTabCommand = new RelayCommand(param => AddTab(param));
                }

                return _addTabCommand;
            }
            set => _addTabCommand = value;
        }

        public ICommand RemoveTabCommand
        {
            get
            {
                if (_removeTabCommand == null)
                {
                    _removeTabCommand = new RelayCommand(param => RemoveTab(param));
                }

                return _removeTabCommand;
            }
            set => _removeTabCommand = value;
        }


        public TreeViewTabProviderWithAddRemove(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction, WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction)
        {
            AddTabAction = addTabAction;
            RemoveTabAction = removeTabAction;
        }

        protected void AddTab(object o)
        {
            // A null action makes the command do nothing. The command parameter is ignored, and
            // the provider passes itself instead.
            AddTabAction?.Execute(this);
        }

        protected void RemoveTab(object o)
        {
            RemoveTabAction?.Execute(this);
        }
    }
}
