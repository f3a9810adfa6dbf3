/*
 * Holds one text value edited in a dialog. Its OK command is enabled only when the value differs
 * from its starting value, is a valid file name and is not one of the optional reserved values. OK
 * closes the view with a true result through the base class.
 */
using System.Linq;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels;

public class GetValueViewModel : ViewModelBaseForDetails, EltaTo.Common.UI.ViewInitialization.IClosableViewModel
{
    private string   _initialValue;
    private string   _value;
    private string[] _reservedValues;

    public GetValueViewModel() : this("")
    {
    }

    /// <summary>
    /// CanExecuteOkCommand reads the reserved values, but this setter does not raise
    /// OnCanExecuteChanged itself.
    /// </summary>
    public void SetReservedValues(string[] reservedValues)
    {
        _reservedValues = reservedValues;
    }
        
    public GetValueViewModel(string initialValue)
    {
        _initialValue = initialValue;
        // Value is set before the command and the PropertyChanged handler exist, so this first
        // assignment never reaches the still-null OkCommand.
        Value         = _initialValue;
        InitializeCommands();
        InitializeHandlers();
    }

    public string Value
    {
        get => _value;

        set
        {
            _value = value;
            OnPropertyChanged(nameof(Value));
        }
    }

    public RelayCommand OkCommand
    {
        get;
        private set;
    }
    
    private void ExecuteOkCommand(object parameter)
    {
        CloseView(true);
    }

    private bool CanExecuteOkCommand(object parameter)
    {
        // Example: with initial "A" and reserved {"B"}, "A" is unchanged and "B" is reserved, so
        // both disable OK; "C" enables it if it is a valid file name.
        if (_reservedValues != null && _reservedValues.Contains(_value))
            return false;
        
        return _initialValue != Value && _value.IsFileNameValid();
    }

    private void InitializeCommands()
    {
        OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
    }

    private void InitializeHandlers()
    {
        PropertyChanged += (s,e) =>
        {
            if (e.PropertyName == nameof(Value))
            {
                OkCommand.OnCanExecuteChanged();
            }
        };
    }
}
