namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// The tool the smart details screens serve: details on framing, or hangers on building services.
    /// </summary>
    public enum SmartDetailsToolType
    {
        SmartDetails,
        MepHangers
    }
}
