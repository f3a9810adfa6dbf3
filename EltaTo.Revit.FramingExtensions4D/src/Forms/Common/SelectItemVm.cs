using System.Collections.Generic;
using System.ComponentModel;
using EltaTo.Common.Model;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Common;

/// <summary>
/// The items a selection dialog offers and the id of the one chosen.
/// </summary>
public class SelectItemVm : INotifyPropertyChanged
{
    private string _selectedId;

    public List<DisplayModel> Items { get; set; } = new List<DisplayModel>();

    public string SelectedId
    {
        get => _selectedId;
        set
        {
            _selectedId = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedId)));
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;
}
