namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// From which side the studs of a frame are dimensioned: from the left (the measuring direction is
    /// turned), or from the right.
    /// </summary>
    public enum StudsDimensioningType
    {
        OnRightSide,
        OnLeftSide
    }
}
