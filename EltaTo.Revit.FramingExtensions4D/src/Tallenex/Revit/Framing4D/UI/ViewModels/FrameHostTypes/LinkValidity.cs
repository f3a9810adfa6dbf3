namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    /// <summary>
    /// Whether the layers of a host type are all linked to configurations that exist: valid, not
    /// valid, or not valid but allowed (walls that are not linked may still be decomposed).
    /// </summary>
    public enum LinkValidity
    {
        Valid,
        NotValid,
        AlowedNotWalid
    }
}
