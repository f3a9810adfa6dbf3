namespace EltaTo.Wpf.Common
{
    /// <summary>
    /// Constructed by windows whose XAML names this assembly, so that it is loaded first.
    /// </summary>
    public class WpfCommonHack
    {
    }
}
