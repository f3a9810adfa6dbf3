using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.CommonControls.UI.ItemsSelection
{
    /// <summary>
    /// View model of a combo box of host items, shown under its caption.
    /// </summary>
    public class ComboBoxRevitVM
    {
        public string Caption { get; set; }

        public ObservableCollection<ComboBoxRevitItem> Items { get; private set; } = new ObservableCollection<ComboBoxRevitItem>();

        public ComboBoxRevitItem SelectedItem { get; private set; }

        public ComboBoxRevitVM()
        {
        }

        public ComboBoxRevitVM(string caption)
        {
            Caption = caption;
        }

        /// <summary>
        /// A combo box of the same items as another one, with its own choice: the item of the given
        /// unique id.
        /// </summary>
        public ComboBoxRevitVM(IEnumerable<ComboBoxRevitItem> items, string selectedTypeUid)
        {
            Items = new ObservableCollection<ComboBoxRevitItem>(items ?? Enumerable.Empty<ComboBoxRevitItem>());
            SetSelectedItem(selectedTypeUid);
        }

        /// <summary>
        /// Lists the family types of the document, each under its family's name.
        /// </summary>
        public void SetItems(IEnumerable<FamilySymbol> symbols, Document doc)
        {
            SetItems(symbols.Where(s => s != null)
                .Select(s => new Tuple<string, string, string>(s.Name, s.FamilyName, s.UniqueId)).ToList());
        }

        /// <summary>
        /// Lists the items given as (name, group name, unique id); the choice is kept when the new
        /// list still holds it.
        /// </summary>
        public void SetItems(List<Tuple<string, string, string>> items)
        {
            string selected = SelectedItem?.TypeUID;
            Items = new ObservableCollection<ComboBoxRevitItem>(items.Select(x =>
                new ComboBoxRevitItem { Name = x.Item1, GroupName = x.Item2, TypeUID = x.Item3 }));
            SetSelectedItem(selected);
        }

        /// <summary>
        /// Chooses the item of the given unique id; an id that no item has clears the choice.
        /// </summary>
        public void SetSelectedItem(string typeUid)
        {
            SelectedItem = Items.FirstOrDefault(x => x.TypeUID == typeUid);
        }
    }
}
