using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The join of two neighbouring openings: the joined opening configuration it is framed by and
    /// the trimmers laid in the gap, named as the trimmers are.
    /// </summary>
    public class InBetweenVerticalOpeningJoin
    {
        public string Uid { get; set; }

        public JoinedOpeningConfig Config { get; set; }

        public InBetweenTrimmers InBetween { get; set; }
    }
}
