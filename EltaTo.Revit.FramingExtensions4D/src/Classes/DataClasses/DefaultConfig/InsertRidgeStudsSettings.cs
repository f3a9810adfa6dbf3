namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How many ridge studs go under a ridge of the top and bottom plates (on cripples, at corner
    /// cripples and at corners) and how they are turned. Settings saved before the counts existed
    /// only said whether ridge studs are inserted: that becomes one stud of each kind, or none.
    /// </summary>
    public class InsertRidgeStudsSettings
    {
        public InsertRidgeStudsSettings()
        {
        }

        public InsertRidgeStudsSettings(bool insertRidgeStuds)
        {
            var count = insertRidgeStuds ? 1 : 0;
            TopCrippleRidgeCount = count;
            TopCornerCrippleRidgeCount = count;
            TopCornerRidgeCount = count;
            BottomCrippleRidgeCount = count;
            BottomCornerCrippleRidgeCount = count;
            BottomCornerRidgeCount = count;
        }

        public int TopCrippleRidgeCount { get; set; }

        public int TopCornerCrippleRidgeCount { get; set; }

        public int TopCornerRidgeCount { get; set; }

        public int BottomCrippleRidgeCount { get; set; }

        public int BottomCornerCrippleRidgeCount { get; set; }

        public int BottomCornerRidgeCount { get; set; }

        public bool Rotate180 { get; set; }

        /// <summary>
        /// The turn of the second stud of a pair.
        /// </summary>
        public bool Rotate180Second { get; set; }
    }
}
