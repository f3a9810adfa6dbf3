namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The host layer whose elements a CNC export names: the main and secondary frame, the nailers,
    /// sheathing, siding, membrane, the nailer marking layer and panels.
    /// </summary>
    public enum HostNamingLayerType
    {
        MainFrame,
        SecondaryFrame,
        VerticalNailer,
        HorizontalNailer,
        Sheeting,
        Siding,
        VerticalSiding,
        HorizontalSiding,
        Membrane,
        NailersMarking,
        Panel
    }
}
