/*
 * ICommand that delegates to an execute action and a can-execute predicate; the one-argument
 * constructor uses a predicate that always returns true. CanExecuteChanged is raised only when
 * OnCanExecuteChanged is called; it is not hooked to WPF's automatic requery.
 */
using System.Windows.Input;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI
{
    public class RelayCommand : ICommand
    {
        private readonly Predicate<object> _canExecute;

        private readonly Action<object> _execute;

        public RelayCommand(Action<object> execute)
          : this(execute, (o) => { return true; })
        {
        }
        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void OnCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }
        public event EventHandler? CanExecuteChanged;
    }
}
