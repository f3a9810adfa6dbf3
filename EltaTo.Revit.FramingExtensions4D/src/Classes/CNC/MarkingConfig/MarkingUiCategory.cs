namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The member category whose marking tabs the marking configuration screen shows.
    /// </summary>
    public enum MarkingUiCategory
    {
        Plates,
        Studs,
        CltPanels,
        WoodenDetails,
        Nailers,
        Sheathing
    }
}
