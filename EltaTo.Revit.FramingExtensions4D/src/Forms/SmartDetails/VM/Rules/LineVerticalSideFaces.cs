namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A rule saved by an older version: upright line details on the side faces of the host.
    /// </summary>
    public class LineVerticalSideFaces : SDRule
    {
    }
}
