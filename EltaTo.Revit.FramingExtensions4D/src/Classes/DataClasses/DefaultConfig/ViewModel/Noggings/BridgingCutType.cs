namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// How a bridging element (nogging, brace, plate block, cut opening element) and the elements it
    /// crosses cut each other. Stored by name in the configurations.
    /// </summary>
    public enum BridgingCutType
    {
        NoCut,
        BridgingElementCutsOtherElements,
        OtherElementsCutsBridgingElement
    }
}
