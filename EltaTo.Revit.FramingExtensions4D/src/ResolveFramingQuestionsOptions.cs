namespace EltaTo.Revit.FramingExtensions4D
{
    /// <summary>
    /// Answers given in advance to the questions framing asks, so that a run without a user goes on
    /// without showing them.
    /// </summary>
    public class ResolveFramingQuestionsOptions
    {
        /// <summary>
        /// Whether framing goes on when data it needs is missing; null asks the user.
        /// </summary>
        public bool? ContinueWithMissingData { get; set; }

        public bool HasResolutions()
        {
            return ContinueWithMissingData.HasValue;
        }

        public bool ResolveMissingData()
        {
            return ContinueWithMissingData == true;
        }
    }
}
