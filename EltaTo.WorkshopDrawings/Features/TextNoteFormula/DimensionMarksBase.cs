using System.ComponentModel;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.WorkshopDrawings.Features.TextNoteFormula
{
    /// <summary>
    /// The items a dimension mark is made of, chosen among the available ones.
    /// </summary>
    public class DimensionMarksBase<T> where T : INotifyPropertyChanged
    {
        public TrulyObservableCollection<T> AvailableItems { get; set; } = new TrulyObservableCollection<T>();

        public TrulyObservableCollection<T> SelectedItems { get; set; } = new TrulyObservableCollection<T>();
    }
}
