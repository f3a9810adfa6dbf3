namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig.View
{
    /// <summary>
    /// Whether a command's window is shown modally (the command waits for it) or modelessly.
    /// </summary>
    public enum CommandRunMode
    {
        Modal,
        Modeless
    }
}
