namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Services;

/// <summary>
/// Held by the quick menu to bring the host's active view to the front before a task runs.
/// </summary>
public class ActiveViewFocuser
{
}
