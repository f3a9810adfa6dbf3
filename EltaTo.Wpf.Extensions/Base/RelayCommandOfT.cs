using System;
using System.Windows.Input;

namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// A command whose parameter is of one type; a parameter of another type is handed on as the
    /// type's default value.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public event EventHandler CanExecuteChanged;

        public RelayCommand(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute?.Invoke(parameter is T value ? value : default) ?? true;
        }

        public void Execute(object parameter)
        {
            _execute(parameter is T value ? value : default);
        }
    }
}
