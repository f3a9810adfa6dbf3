using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.Model;

namespace EltaTo.WorkshopDrawings.TextNote.TextNoteFormula
{
    /// <summary>
    /// The parameters a text note formula is built from, chosen among the available ones.
    /// </summary>
    public class TextNoteFormula
    {
        public List<DisplayModel> AvailableItems { get; set; } = new List<DisplayModel>();

        public List<DisplayModel> SelectedItems { get; set; } = new List<DisplayModel>();

        /// <summary>
        /// Replaces each selected item by the available item with its id and drops selected items
        /// that are no longer available, keeping the order of the selection.
        /// </summary>
        public void SynchronizeSelectedWithAvailabale()
        {
            if (SelectedItems == null || AvailableItems == null)
                return;

            SelectedItems = SelectedItems
                .Select(selected => AvailableItems.FirstOrDefault(available => available.Id == selected?.Id))
                .Where(item => item != null)
                .ToList();
        }
    }
}
