using System;

namespace EltaTo.Wpf.Extensions.Base
{
    /// <summary>
    /// A command whose parameter is of one type; a parameter of another type is handed on as the
    /// type's default value.
    /// </summary>
    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action<T> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Predicate<T> canExecute)
            : base(Typed(execute ?? throw new ArgumentNullException(nameof(execute))), canExecute == null ? null : Typed(canExecute))
        {
        }

        private static Action<object> Typed(Action<T> action)
        {
            return parameter => action(parameter is T value ? value : default);
        }

        private static Predicate<object> Typed(Predicate<T> predicate)
        {
            return parameter => predicate(parameter is T value ? value : default);
        }
    }
}
