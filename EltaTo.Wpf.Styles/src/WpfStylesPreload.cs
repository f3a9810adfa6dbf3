namespace EltaTo.Wpf.Styles
{
    /// <summary>
    /// Constructed at start-up so that this assembly is loaded before the first window opens.
    /// </summary>
    public class WpfStylesPreload
    {
    }
}
