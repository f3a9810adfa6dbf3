/*
 * ICommand that forwards Execute and CanExecute to delegates given at construction; without a
 * predicate it can always execute.
 */
using System;
using System.Windows.Input;

namespace EltaTo.Revit.FramingDimensioning.UI.Base;

public class RelayCommand : ICommand
{
    private readonly Predicate<object> _canExecute;
    private readonly Action<object> _execute;

    public event EventHandler CanExecuteChanged;

    public RelayCommand(Action<object> execute) : this(execute, _ => true) { }

    public RelayCommand(Action<object> execute, Predicate<object> canExecute)
    {
        _execute = execute;
        _canExecute = canExecute;
    }

    /// <summary>
    /// Owners call this when the predicate's inputs change, so that bound controls query CanExecute
    /// again.
    /// </summary>
    public void OnCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, new EventArgs());
    }

    public bool CanExecute(object parameter)
    {
        return _canExecute(parameter);
    }

    public void Execute(object parameter)
    {
        _execute(parameter);
    }
}
