using System.ComponentModel;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    /// <summary>
    /// One part of a CNC naming rule (a mark, a project value, a length, ...): known in saved
    /// rules by its GUID, shown by its name, selectable in the available and in the rule list,
    /// and written for an element between its prefix and suffix.
    /// </summary>
    public interface INamingItem : INotifyPropertyChanged
    {
        string GUID { get; set; }

        string DisplayName { get; set; }

        string Prefix { get; set; }

        string Suffix { get; set; }

        bool IsSelected { get; set; }

        bool IsSelectedSelected { get; set; }

        string GetValue(Element element);

        bool IsValueEmpty(Element element);
    }
}
