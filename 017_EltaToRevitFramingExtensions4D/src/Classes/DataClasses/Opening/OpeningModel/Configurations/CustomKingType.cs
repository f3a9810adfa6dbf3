using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The king studs of an opening's left and right side, each a custom connection.
    /// </summary>
    public class CustomKingType
    {
        public CustomConnectionBase CustomKingTypeLeft { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase CustomKingTypeRight { get; set; } = new CustomConnectionBase();
    }
}
