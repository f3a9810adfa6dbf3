namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The line a plate row is inserted on: the bottom of the first beam, or the center of the
    /// last beam a further row can join.
    /// </summary>
    public enum PlateInsertLineType
    {
        FirstBeamBottom,
        LastConnectableBeamCenter
    }
}
