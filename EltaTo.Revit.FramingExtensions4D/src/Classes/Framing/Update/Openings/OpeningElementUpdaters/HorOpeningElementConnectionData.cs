namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    /// <summary>
    /// How a horizontal member of an opening (a header or a sill) meets the members on one side
    /// of the opening: how far past the opening's edge it reaches.
    /// </summary>
    public class HorOpeningElementConnectionData
    {
        public double FinalOffset { get; set; }
    }
}
