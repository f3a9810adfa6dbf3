using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// A settings tab of the configuration window: the rows it shows come from its rule parameters;
    /// the window names the tab from its tag, group and the kind of member it sets, and shows it
    /// only when it is visible.
    /// </summary>
    public interface IRuleParameterExtendedProvider
    {
        string TAG { get; }

        string DisplayName { get; set; }

        string GroupName { get; }

        StudType StudsType { get; }

        bool IsVisible { get; }
    }
}
