/*
 * Holds one tab of a tagging tree node: its payload object in Data, its label and display flags,
 * and the TaggingRule it belongs to. The add and remove commands are built on first read. They
 * forward the tab's Rule to AddTabAction or RemoveTabAction and ignore the command parameter, and
 * they do nothing while no action is set. Either command can be replaced through its setter.
 */
using EltaTo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Threading;

namespace EltaTo.Revit.SmartTags.TreeView
{
    public class TaggingTreeViewTabViewModel: ViewModelBaseForDetails, ITreeViewTabProvider
    {
        private ICommand _addTabCommand;
        private ICommand _removeTabCommand;
        public TaggingTreeViewTabViewModel(object data, string displayName)
        {
            Data = data;
            DisplayName = displayName;
            Initialize();
        }

        public object Data { get; set; }
        public string DisplayName { get; set; }
        public bool IsVisible { get; set; }
        public string TabInnerImage { get; set; }
        public string TabOutterImage { get; set; }
        public string TAG { get; set; }
        public bool ShowNotificationCircle { get; set; }

        /// <summary>
        /// Assigned by whoever builds the tab; while null, the matching command does nothing.
        /// </summary>
        public WeakAction<TaggingRule> AddTabAction { get; set; }
        public  WeakAction<TaggingRule> RemoveTabAction { get; set; }

        public ICommand AddTabCommand
        {
            get
            {
                if (_addTabCommand == null)
                {
                    _addTabCommand = new RelayCommandWithRS(new Action<object>((param) => { AddTab(param); }));
                }

                return _addTabCommand;
            }
            set
            {
                _addTabCommand = value;
            }
        }

        public ICommand RemoveTabCommand
        {
            get
            {
                if (_removeTabCommand == null)
                {
                    _removeTabCommand = new RelayCommandWithRS(new Action<object>((param) => { RemoveTab(param); }));
                }

                return _removeTabCommand;
            }
            set
            {
                _removeTabCommand = value;
            }
        }

        /// <summary>
        /// Passed unchanged to the add and remove actions, even when it was never set.
        /// </summary>
        public TaggingRule Rule { get; set; }
 

        private void AddTab(object o)
        {
            AddTabAction?.Execute(Rule);
        }

        private void RemoveTab(object o)
        {
            RemoveTabAction?.Execute(Rule);
        }

        private void Initialize()
        {
            // Tabs start visible.
            IsVisible = true; // default
        }
    }
}
