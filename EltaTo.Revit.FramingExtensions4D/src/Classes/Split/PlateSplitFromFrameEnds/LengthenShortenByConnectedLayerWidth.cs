namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    /// <summary>
    /// Whether a plate end at a frame join is also lengthened or shortened by the width of the
    /// connected layer.
    /// </summary>
    public enum LengthenShortenByConnectedLayerWidth
    {
        None,
        Lengthen,
        Shorten
    }
}
