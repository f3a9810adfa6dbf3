/*
 * Dialog view model that asks for a text value. OkCommand calls CloseView with true and is enabled
 * only while Value passes FileNameUtils.IsFileNameValid. Each change to Value signals the command
 * so that the button re-evaluates its state.
 */
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingDimensioning.UI.ViewModels.MessageViewModel;
public class GetValueViewModel : ViewModelBase
{
    private string _value;

    public GetValueViewModel() : this("") { }
    public GetValueViewModel(string initialValue)
    {
        // Value is set before the command and the handler exist. If the handler were registered
        // first, this assignment would call OnCanExecuteChanged on a null OkCommand.
        Value = initialValue;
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

    public RelayCommand OkCommand { get; private set; }

    private void ExecuteOkCommand(object parameter)
    {
        CloseView(true);
    }

    private bool CanExecuteOkCommand(object parameter)
    {
        return FileNameUtils.IsFileNameValid(_value, false);
    }

    private void InitializeCommands()
    {
        OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
    }

    private void InitializeHandlers()
    {
        PropertyChanged += (s, e) =>
        {
            if (e.PropertyName is nameof(Value))
            {
                OkCommand.OnCanExecuteChanged();
            }
        };
    }
}
