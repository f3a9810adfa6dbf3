// Stand-in for the package Microsoft.Xaml.Behaviors.Wpf (not served here): runs a command.
using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xaml.Behaviors
{
    public sealed class InvokeCommandAction : TriggerAction
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        protected override void Invoke(object parameter)
        {
            // Without CommandParameter the trigger argument is passed on here; the library passes
            // it only with PassEventArgsToCommand set.
            object argument = CommandParameter ?? parameter;
            if (Command != null && Command.CanExecute(argument))
            {
                Command.Execute(argument);
            }
        }
    }
}
