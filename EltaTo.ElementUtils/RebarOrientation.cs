namespace EltaTo.ElementUtils
{
    /// <summary>
    /// How a rebar runs as a view shows it: across the view or up it.
    /// </summary>
    public enum RebarOrientation
    {
        Horizontal,
        Vertical
    }
}
