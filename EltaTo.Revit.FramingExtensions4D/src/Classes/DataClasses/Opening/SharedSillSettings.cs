using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// How a sill under a shared edge piece is laid: its type, the layered types of a fixed
    /// layout and the custom connection of a custom one.
    /// </summary>
    public class SharedSillSettings
    {
        public OpeningSillType SillType { get; set; }

        public SillLayeredTypes<SerializedTypeByDepth> SillLayeredTypes { get; set; }

        public CustomConnectionBase CustomConnection { get; set; } = new CustomConnectionBase();
    }
}
