namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// A configuration either inserts details or splits its hosts.
    /// </summary>
    public enum SmartDetailsConfigurationType
    {
        Details,
        Splits
    }
}
