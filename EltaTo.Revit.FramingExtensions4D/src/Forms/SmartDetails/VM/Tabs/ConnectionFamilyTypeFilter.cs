namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// The family types of connected elements that a rule is limited to; a new filter limits to
    /// none, so a rule reacts to every type.
    /// </summary>
    public class ConnectionFamilyTypeFilter
    {
    }
}
