namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Why a plate is split: a gap in its layer, a T joint, or the top and bottom plate split settings.
    /// </summary>
    public enum SplitReasons
    {
        GapInLayer,
        TJoin,
        TopBottomPlateSplit
    }
}
