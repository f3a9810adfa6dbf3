namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A rule saved by an older version: point details on the side faces of the host.
    /// </summary>
    public class PointSideFaces : SDRule
    {
    }
}
