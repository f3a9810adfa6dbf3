namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    /// <summary>
    /// The setting a cut type caption is shown in, which names the bridging element and the
    /// elements it crosses (see BridgingCutTypeUtils).
    /// </summary>
    public enum BridgingCutTypeSubTypes
    {
        Default,
        PlateWithStuds,
        BracingVertical,
        BracingNogging,
        OpeningElements,
        VerticalNogging,
        VerticalFreeNogging
    }
}
