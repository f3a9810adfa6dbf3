namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// A rule saved by an older version: line details on the end faces of the host.
    /// </summary>
    public class LineEndFaces : SDRule
    {
    }
}
