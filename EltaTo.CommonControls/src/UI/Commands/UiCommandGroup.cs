/*
 * Holds a group of UI commands and stamps its own Id onto every command it holds, so each
 * command's Group matches the group it is in. It is built fluently: Init first, then Set with the
 * list, then optional setters that return the group.
 */
using System.Collections.Generic;
using System.Windows;
using EltaTo.Common.Infrastructure;

namespace EltaTo.CommonControls.UI.Commands {
  public class UiCommandGroup : IRequiredFieldSetter<List<IUiCommand>, UiCommandGroup>, IUiMenuItem {
    private List<IUiCommand>? _commands = new List<IUiCommand>();
    public MenuPlaceHolder? PlaceHolder { get; set; }
    public MenuItemIdentification? Id { get; set; }
    public Visibility VisibilityState { get; private set; }

    private UiCommandGroup() {
    }

    /// <summary>
    /// The group is returned typed as IRequiredFieldSetter, so Set comes next and hands back the
    /// UiCommandGroup itself.
    /// </summary>
    public static IRequiredFieldSetter<List<IUiCommand>, UiCommandGroup> Init(MenuItemIdentification? id) {
      return new UiCommandGroup() {
        Id = id
      };
    }

    public UiCommandGroup Set(List<IUiCommand>? items) {
      // Keeps the caller's list object rather than a copy, so later changes to that list show
      // here; null is allowed.
      _commands = items;
      _commands?.ForEach(command => command.Group = this.Id);
      return this;
    }

    public UiCommandGroup SetPlaceHolder(MenuPlaceHolder placeHolder) {
      PlaceHolder = placeHolder;
      return this;
    }

    /// <summary>
    /// Changes the shared Id object that every command's Group refers to, so the commands see the
    /// new name too; the same holds for priority and id below.
    /// </summary>
    public UiCommandGroup ChangeName(string name) {
      Id.Name = name;
      return this;
    }

    public UiCommandGroup SetPriority(int priority) {
      Id.Priority = priority;
      return this;
    }

    public UiCommandGroup SetId(string id) {
      Id.Uid = id;
      return this;
    }

    public void AddCommand(IUiCommand command) {
      // Removing first replaces any command with an equal Id. If Set was given null, the list is
      // created here.
      RemoveCommand(command);
      command.Group = this.Id;
      (this._commands ??= new List<IUiCommand>()).Add(command);
    }

    public void RemoveCommand(IUiCommand command) {
      // Matches by Id equality, which compares Uid only.
      _commands?.RemoveAll((x) => Equals(x.Id, command.Id));
    }
  }
}
