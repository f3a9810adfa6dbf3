namespace EltaTo.Revit.Extentions.WpfExecutorHack
{
    /// <summary>
    /// The document a WPF configuration window works on, handed to the window's view model.
    /// </summary>
    public class WPF_DOC_HACk
    {
    }
}
