namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The cripple studs above the header or below the sill of an opening: how they are placed
    /// (count or spacing, from where, diagonally or not), the length of their zone and the studs
    /// laid there from left to right.
    /// </summary>
    public partial class CrippleStudManager
    {
        public int StudCount { get; set; } = 1;

        public bool DistributeBySpacing { get; set; } = true;

        public double TopCrippleStudSpacing { get; set; } = 2;

        public double BottomCrippleStudSpacing { get; set; } = 2;

        public double StartOffset { get; set; }

        public CrippleSpacingType SpacingType { get; set; }

        public bool DiagonalPlacingCripple { get; set; }

        public double DiagonalOffset { get; set; }

        /// <summary>
        /// Bottom cripples only: they stand where the top cripples do.
        /// </summary>
        public bool AlignBottomCripplesWithTopCripples { get; set; } = true;

        /// <summary>
        /// The length of the cripple zone the studs were last placed on.
        /// </summary>
        public double Length { get; set; }
    }
}
