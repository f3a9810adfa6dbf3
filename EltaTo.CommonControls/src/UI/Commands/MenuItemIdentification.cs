/*
 * Identifies a menu item or group by Uid, with a display Name and a Priority. Instances come only
 * from the factory methods. Equality and hashing follow Uid alone, so two instances with the same
 * Uid but different names or priorities count as the same item in lists and hash sets.
 */
using System;
using System.Text;
using Ac.Gui.MenuManipulators.Revit.CreateMode.Tasks;
using Ac.Mui;

namespace EltaTo.CommonControls.UI.Commands {
  /// <summary>
  /// Equality compares Uid values, and GetHashCode is overridden to match. The one-argument
  /// GetHashCode overload uses Uid but is never called by Equals.
  /// </summary>
  public class MenuItemIdentification : IEquatable<MenuItemIdentification> {
    /// <summary>
    /// Fixed Uid of the Modify group, so every ModifyGroup instance equals every other one.
    /// </summary>
    public static string ModifyGroupUid = "C8F0A4C1-F6D5-45C3-8A71-389EAF8562D3";

    public string Uid { get; set; }
    public int Priority { get; set; }
    public string Name { get; set; }

    /// <summary>
    /// Private, so callers must go through Create or the group factories.
    /// </summary>
    private MenuItemIdentification() {
    }

    public static MenuItemIdentification Create(string name, string id, int priority = 0) {
      return new MenuItemIdentification() {
        Name = name,
        Uid = id,
        Priority = priority
      };
    }

    public override bool Equals(object obj) {
      return Equals(obj as MenuItemIdentification);
    }

    public bool Equals(MenuItemIdentification? other) {
      return other != null && string.Equals(this.Uid, other.Uid);
    }

    public override int GetHashCode() {
      // A null Uid hashes to 0, and two null Uids are equal because string.Equals treats them so.
      return this.Uid?.GetHashCode() ?? 0;
    }

    public int GetHashCode(MenuItemIdentification obj) {
      return this.Uid.GetHashCode();
    }

    public static MenuItemIdentification ModifyGroup {
      // Builds a new instance on every read, with the localized name and the highest possible
      // priority.
      get { return MenuItemIdentification.Create(Localization.GetString("labelModify", "Modify"), MenuItemIdentification.ModifyGroupUid, priority: Int32.MaxValue); }
    }

    public static MenuItemIdentification CreateDummyGroup() {
      // A fresh GUID makes each dummy group unequal to any other group.
      return MenuItemIdentification.Create("Dummy Group Test", Guid.NewGuid().ToString(), priority: Int32.MaxValue);
    }
  }
}
