using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The members a nogging (or an additional horizontal element) is made of, as a custom join
    /// block.
    /// </summary>
    public class NoggingBlock
    {
        public CustomConnectionBase Block { get; set; }
    }
}
