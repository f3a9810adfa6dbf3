namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A rule saved by an older version: line details on the top and bottom of the host.
    /// </summary>
    public class LineTopBottomBased : SDRule
    {
    }
}
