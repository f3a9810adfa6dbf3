/*
 * A WinForms user control that lets a user pick items from a pool and put them in order. Two
 * collections back it: AllItems holds every candidate, and SelectedItems holds the chosen ones in
 * their order. The list boxes are only views, and FillLists rebuilds them from those collections
 * after every change. The buttons edit SelectedItems, refill the lists and then raise ItemsChanged
 * or ItemsOrderChanged so the host can react. Setting either property refills the lists but raises
 * no event.
 */
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// Two lists side by side: the available items and the selected ones. Add and Remove move the
    /// highlighted item between them, Move Up and Move Down change the order of the selected list.
    /// A tolerance box with its two calculation methods sits under the lists.
    /// </summary>
    public class MyListBoxCollector : UserControl
    {
        public delegate void ItemsChangedEventHandler();

        public delegate void ItemsOrderChangedEventHandler();

        /// <summary>
        /// Raised after Add or Remove changes the selection. It is not raised when a property is
        /// set.
        /// </summary>
        public event ItemsChangedEventHandler ItemsChanged;

        /// <summary>
        /// Raised after Move Up or Move Down reorders the selected items.
        /// </summary>
        public event ItemsOrderChangedEventHandler ItemsOrderChanged;

        public Label LabelAvailableItems = new Label { Name = "LabelAvailableItems" };
        public Label LabelSelectedItems = new Label { Name = "LabelSelectedItems" };
        public ListBox ListBoxAvailableItems = new ListBox { Name = "ListBoxAvailableItems" };
        public ListBox ListBoxSelectedItems = new ListBox { Name = "ListBoxSelectedItems" };
        public Button ButtonAdd = new Button { Name = "ButtonAdd" };
        public Button ButtonRemove = new Button { Name = "ButtonRemove" };
        public Button ButtonMoveUp = new Button { Name = "ButtonMoveUp" };
        public Button ButtonMoveDown = new Button { Name = "ButtonMoveDown" };
        public TextBox tbTolerance = new TextBox { Name = "tbTolerance" };
        public CheckBox cbToleranceMethodLevel = new CheckBox { Name = "cbToleranceMethodLevel" };
        public CheckBox cbToleranceMethodRadius = new CheckBox { Name = "cbToleranceMethodRadius" };

        /// <summary>
        /// Never null, because both setters replace null with an empty collection.
        /// </summary>
        private MyListBoxItems _allItems = new MyListBoxItems();
        private MyListBoxItems _selectedItems = new MyListBoxItems();

        public MyListBoxCollector()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            buttons.Controls.AddRange(new Control[] { ButtonAdd, ButtonRemove, ButtonMoveUp, ButtonMoveDown });
            var tolerance = new FlowLayoutPanel { Dock = DockStyle.Fill };
            tolerance.Controls.AddRange(new Control[] { tbTolerance, cbToleranceMethodLevel, cbToleranceMethodRadius });

            // The three columns hold the available list, the buttons and the selected list. The
            // third row spans all three columns for the tolerance controls.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 3 };
            layout.Controls.Add(LabelAvailableItems, 0, 0);
            layout.Controls.Add(LabelSelectedItems, 2, 0);
            layout.Controls.Add(ListBoxAvailableItems, 0, 1);
            layout.Controls.Add(buttons, 1, 1);
            layout.Controls.Add(ListBoxSelectedItems, 2, 1);
            layout.Controls.Add(tolerance, 0, 2);
            layout.SetColumnSpan(tolerance, 3);
            ListBoxAvailableItems.Dock = DockStyle.Fill;
            ListBoxSelectedItems.Dock = DockStyle.Fill;
            Controls.Add(layout);

            ButtonAdd.Click += (s, e) => AddHighlighted();
            ButtonRemove.Click += (s, e) => RemoveHighlighted();
            ButtonMoveUp.Click += (s, e) => MoveHighlighted(-1);
            ButtonMoveDown.Click += (s, e) => MoveHighlighted(1);
        }

        /// <summary>Every item that can be chosen; the available list shows those not selected.</summary>
        public MyListBoxItems AllItems
        {
            get => _allItems;
            set
            {
                _allItems = value ?? new MyListBoxItems();
                FillLists();
            }
        }

        /// <summary>The chosen items in their order.</summary>
        public MyListBoxItems SelectedItems
        {
            get => _selectedItems;
            set
            {
                _selectedItems = value ?? new MyListBoxItems();
                FillLists();
            }
        }

        private void FillLists()
        {
            ListBoxAvailableItems.Items.Clear();
            // An item counts as selected when any selected item has an equal Key. The available
            // list hides it in that case, even when it is a different object.
            foreach (var item in _allItems.Where(a => !_selectedItems.Any(s => Equals(s.Key, a.Key))))
                ListBoxAvailableItems.Items.Add(item);

            ListBoxSelectedItems.Items.Clear();
            foreach (var item in _selectedItems)
                ListBoxSelectedItems.Items.Add(item);
        }

        private void AddHighlighted()
        {
            // Does nothing when no item is highlighted. The available list already leaves out
            // selected keys, so the same key cannot be added twice this way.
            if (ListBoxAvailableItems.SelectedItem is MyListBoxItem item)
            {
                _selectedItems.Add(item);
                FillLists();
                ItemsChanged?.Invoke();
            }
        }

        private void RemoveHighlighted()
        {
            if (ListBoxSelectedItems.SelectedItem is MyListBoxItem item)
            {
                _selectedItems.Remove(item);
                FillLists();
                ItemsChanged?.Invoke();
            }
        }

        private void MoveHighlighted(int step)
        {
            var index = ListBoxSelectedItems.SelectedIndex;
            var target = index + step;
            // For example, with 3 selected items, moving index 2 down gives target 3. That is out
            // of range, so the item stays last.
            if (index < 0 || target < 0 || target >= _selectedItems.Count)
                return;

            var item = _selectedItems[index];
            // Remove, then insert: moving index 1 up takes it out and reinserts it at 0, which
            // shifts the former first item to 1.
            _selectedItems.RemoveAt(index);
            _selectedItems.Insert(target, item);
            FillLists();
            // FillLists clears the highlight, so the moved item is selected again to let repeated
            // clicks keep moving it.
            ListBoxSelectedItems.SelectedIndex = target;
            ItemsOrderChanged?.Invoke();
        }
    }
}
