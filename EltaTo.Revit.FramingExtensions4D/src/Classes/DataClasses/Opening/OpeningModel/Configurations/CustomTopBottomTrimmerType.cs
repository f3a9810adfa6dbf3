using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The trimmers above the header (or below the sill) of an opening's left and right side,
    /// each a custom connection.
    /// </summary>
    public class CustomTopBottomTrimmerType
    {
        public CustomConnectionBase Left { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase Right { get; set; } = new CustomConnectionBase();
    }
}
