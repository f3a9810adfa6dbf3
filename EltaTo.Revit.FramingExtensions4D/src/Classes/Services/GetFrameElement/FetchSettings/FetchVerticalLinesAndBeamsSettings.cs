namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>
    /// Which vertical members of a frame are taken when its vertical lines are fetched. The
    /// choices are fields, so screens can bind to them by reference.
    /// </summary>
    public class FetchVerticalLinesAndBeamsSettings
    {
        public bool FrameEnds;

        public bool Studs;

        public bool TJoins;

        public bool Ridges;

        public bool VerticalNoggings;

        /// <summary>
        /// Plates whose segment runs along the frame's bottom-to-top direction count as
        /// verticals.
        /// </summary>
        public bool VerticalPlates;

        public FetchOpeningVerticalLinesAndBeamsSettings OpeningSettings = new FetchOpeningVerticalLinesAndBeamsSettings();

        /// <summary>
        /// Every vertical member of the frame and of its openings; plates standing upright are
        /// taken as verticals when asked.
        /// </summary>
        public static FetchVerticalLinesAndBeamsSettings GetAllVerticalSettings(bool ifVerticalIgnoringPlates = false)
        {
            return new FetchVerticalLinesAndBeamsSettings
            {
                FrameEnds = true,
                Studs = true,
                TJoins = true,
                Ridges = true,
                VerticalNoggings = true,
                VerticalPlates = ifVerticalIgnoringPlates,
                OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetAllSettings()
            };
        }

        /// <summary>
        /// The frame ends, studs, kings and trimmers.
        /// </summary>
        public static FetchVerticalLinesAndBeamsSettings GetDefaultSettings()
        {
            return new FetchVerticalLinesAndBeamsSettings
            {
                FrameEnds = true,
                Studs = true,
                OpeningSettings = FetchOpeningVerticalLinesAndBeamsSettings.GetKingsAndTrimmers()
            };
        }
    }
}
