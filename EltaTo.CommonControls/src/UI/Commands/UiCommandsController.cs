/*
 * Base class that runs UI commands and records each executed one on a stack together with its
 * parameter. Undo reverses the latest command, and UndoAll unwinds them newest first.
 */
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.CommonControls.UI.Commands {
  public abstract class UiCommandsController {
    public Stack<InvokedUiCommand>? Invoked { get; set; } = new();

    public void Invoke(IUiCommand command, object param) {
      if (command.CanExecute(param)) {
        command.Execute(param);
        // An entry is pushed only after the command has run, so a command refused by CanExecute
        // leaves no entry.
        Invoked.Push(InvokedUiCommand.Create(command, param));
      }
    }

    public void Undo() {
      if (Invoked.Any()) {
        // Pop removes the entry before its Undo runs, so an Undo that throws is not retried.
        Invoked.Pop()?.Command.Undo();
      }
    }

    public void UndoAll() {
      while (Invoked.Any()) {
        Invoked.Pop()?.Command.Undo();
      }
    }
  }

  public class InvokedUiCommand {
    public IUiCommand? Command { get; set; }
    public object? Param { get; set; }

    private InvokedUiCommand(IUiCommand command, object param) {
      Command = command;
      Param = param;
    }

    public static InvokedUiCommand Create(IUiCommand command, object param) {
      return new InvokedUiCommand(command, param);
    }
  }
}
