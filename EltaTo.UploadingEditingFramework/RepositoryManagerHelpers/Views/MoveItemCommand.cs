using System;
using EltaTo.Common.Models.Base;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.UploadingEditingFramework.RepositoryManagerHelpers.Views
{
    /// <summary>
    /// What a repository manager does with an item dropped from its list onto one of its slots.
    /// </summary>
    public class MoveItemCommand
    {
        private readonly Action<UploadDetailOrTagSlotsViewModelBase, IRepositoryItemViewModel, IDropInfo> _moveItem;

        public MoveItemCommand(Action<UploadDetailOrTagSlotsViewModelBase, IRepositoryItemViewModel, IDropInfo> moveItem)
        {
            _moveItem = moveItem;
        }

        public void Execute(UploadDetailOrTagSlotsViewModelBase sourceVm, IRepositoryItemViewModel sourceItem, IDropInfo dropInfo)
        {
            _moveItem(sourceVm, sourceItem, dropInfo);
        }
    }
}
