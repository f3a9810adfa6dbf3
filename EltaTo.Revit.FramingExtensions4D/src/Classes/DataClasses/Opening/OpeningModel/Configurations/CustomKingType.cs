using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations
{
    /// <summary>
    /// The king studs of an opening's left and right side, each a custom connection.
    /// </summary>
    public class CustomKingType
    {
        public CustomConnectionBase CustomKingTypeLeft { get; set; } = new CustomConnectionBase();

        public CustomConnectionBase CustomKingTypeRight { get; set; } = new CustomConnectionBase();

        /// <summary>
        /// The side has king studs: its connection holds at least one member.
        /// </summary>
        public bool HasCount(FrameSide side)
        {
            var connection = side == FrameSide.Left ? CustomKingTypeLeft : CustomKingTypeRight;
            return connection?.Definition?.GetTotalBeamCount() > 0;
        }
    }
}
