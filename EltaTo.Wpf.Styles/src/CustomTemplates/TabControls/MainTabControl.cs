using System.Windows;
using System.Windows.Controls;
using GongSolutions.Wpf.DragDrop;
using DragDrop = GongSolutions.Wpf.DragDrop.DragDrop;

namespace EltaTo.Wpf.Styles.CustomTemplates.TabControls
{
    /// <summary>
    /// The tab control of the main windows. A template with add and delete buttons names them
    /// PART_AddTab and PART_DeleteTab; their clicks are passed on as AddTabClick and RemoveTabClick.
    /// </summary>
    public class MainTabControl : TabControl
    {
        private Button _addTab;
        private Button _deleteTab;

        public event RoutedEventHandler AddTabClick;

        public event RoutedEventHandler RemoveTabClick;

        public override void OnApplyTemplate()
        {
            if (_addTab != null)
            {
                _addTab.Click -= OnAddTab;
            }
            if (_deleteTab != null)
            {
                _deleteTab.Click -= OnDeleteTab;
            }

            base.OnApplyTemplate();

            _addTab = GetTemplateChild("PART_AddTab") as Button;
            _deleteTab = GetTemplateChild("PART_DeleteTab") as Button;
            if (_addTab != null)
            {
                _addTab.Click += OnAddTab;
            }
            if (_deleteTab != null)
            {
                _deleteTab.Click += OnDeleteTab;
            }
        }

        /// <summary>
        /// Lets the tabs be reordered by dragging, the drop handled by the handler.
        /// </summary>
        public void SetDragDropGongSolutions(IDropTarget dropHandler)
        {
            DragDrop.SetIsDragSource(this, true);
            DragDrop.SetIsDropTarget(this, true);
            DragDrop.SetDropHandler(this, dropHandler);
        }

        public void RemoveDragDrop()
        {
            DragDrop.SetIsDragSource(this, false);
            DragDrop.SetIsDropTarget(this, false);
            DragDrop.SetDropHandler(this, null);
        }

        private void OnAddTab(object sender, RoutedEventArgs e)
        {
            AddTabClick?.Invoke(this, e);
        }

        private void OnDeleteTab(object sender, RoutedEventArgs e)
        {
            RemoveTabClick?.Invoke(this, e);
        }
    }
}
