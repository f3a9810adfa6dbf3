namespace EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    /// <summary>
    /// Which vertical members of the openings are taken when the vertical lines of a frame are
    /// fetched. The choices are fields, so screens can bind to them by reference.
    /// </summary>
    public class FetchOpeningVerticalLinesAndBeamsSettings
    {
        public bool King;

        public bool Trimmer;

        public bool TopTrimmer;

        public bool BottomTrimmer;

        public bool TopCripple;

        public bool BottomCripple;

        /// <summary>
        /// Members marked to be built in place are left out.
        /// </summary>
        public bool DontTakeBuildInPlace = true;

        /// <summary>
        /// Every vertical opening member, built in place or not.
        /// </summary>
        public static FetchOpeningVerticalLinesAndBeamsSettings GetAllSettings()
        {
            return new FetchOpeningVerticalLinesAndBeamsSettings
            {
                King = true,
                Trimmer = true,
                TopTrimmer = true,
                BottomTrimmer = true,
                TopCripple = true,
                BottomCripple = true,
                DontTakeBuildInPlace = false
            };
        }

        public static FetchOpeningVerticalLinesAndBeamsSettings GetKingsAndTrimmers()
        {
            return new FetchOpeningVerticalLinesAndBeamsSettings
            {
                King = true,
                Trimmer = true
            };
        }
    }
}
