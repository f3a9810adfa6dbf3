namespace EltaTo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    /// <summary>
    /// Bounds of an end slot on the beam.
    /// </summary>
    public class SlotCutBoundingInfo
    {
    }
}
