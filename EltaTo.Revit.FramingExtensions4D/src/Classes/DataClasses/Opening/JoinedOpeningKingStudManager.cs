using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The king studs of one outer side of joined openings with the king types they are laid by.
    /// </summary>
    public class JoinedOpeningKingStudManager : KingStudManager
    {
        public CustomKingType CustomKingType { get; set; } = new CustomKingType();

        public KingStudManager KingStudManager => this;
    }
}
