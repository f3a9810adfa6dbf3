namespace EltaTo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// Where a layer of the host link settings was chosen: its row, its framing or sheathing
    /// configuration drop-down, or the layer type combo box.
    /// </summary>
    public enum LayerSelectionSource
    {
        Row,
        Framing,
        SheathingPaneling,
        Combobox
    }
}
