/*
 * Declares the contract for undoable UI commands and menu items. A command carries a group id, its
 * own id, a WPF ICommand, a visibility and a visual state. It can be checked, executed and undone,
 * and it can be given a message dialog service.
 */
using System.Windows;
using System.Windows.Input;
using EltaTo.CommonControls.UI.DialogService;

namespace EltaTo.CommonControls.UI.Commands {
  public enum CommandVisualState {
    None,
    NotifyUser,
  }

  public interface IUiCommand : IUiMenuItem {
    CommandVisualState VisualState { get; set; }
    MenuItemIdentification Group { get; set; }
    MenuItemIdentification Id { get; set; }
    ICommand? Command { get; set; }
    Visibility VisibilityState { get; set; }
    void Execute(object obj);
    bool CanExecute(object obj);
    void Undo();
    void SetMessageService(IMessageDialogService messageDialogService);
  }

  public interface IUiMenuItem {
    MenuPlaceHolder? PlaceHolder { get; set; }
    MenuItemIdentification? Id { get; set; }
  }
}
