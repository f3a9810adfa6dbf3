namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A rule saved by an older version: point details at heights of the host.
    /// </summary>
    public class PointBased : SDRule
    {
    }
}
