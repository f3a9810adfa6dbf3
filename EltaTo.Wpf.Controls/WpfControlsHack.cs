namespace EltaTo.Wpf.Controls
{
    /// <summary>
    /// Constructed by windows whose XAML names this assembly, so that it is loaded first.
    /// </summary>
    public class WpfControlsHack
    {
    }
}
