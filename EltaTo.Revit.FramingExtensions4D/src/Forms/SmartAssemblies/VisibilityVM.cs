using System.ComponentModel;

/// <summary>
/// Older on/off switches of the dimension groups of an assembly view (front, sides, back); kept so
/// that older configuration files still read, and turned into the ordered priorities of
/// ElementMeasureInViewPriorities.
/// </summary>
public class VisibilityVM : INotifyPropertyChanged
{
    private bool _front = true;
    private bool _side = true;
    private bool _back = true;

    public bool Front
    {
        get => _front;
        set
        {
            _front = value;
            OnPropertyChanged(nameof(Front));
        }
    }

    public bool Side
    {
        get => _side;
        set
        {
            _side = value;
            OnPropertyChanged(nameof(Side));
        }
    }

    public bool Back
    {
        get => _back;
        set
        {
            _back = value;
            OnPropertyChanged(nameof(Back));
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public VisibilityVM GetCopy()
    {
        var copy = (VisibilityVM)MemberwiseClone();
        copy.PropertyChanged = null;
        return copy;
    }

    protected void OnPropertyChanged(string name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
