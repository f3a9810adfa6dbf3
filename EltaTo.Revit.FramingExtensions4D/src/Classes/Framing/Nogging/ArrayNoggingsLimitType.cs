namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    /// <summary>
    /// How the two nogging arrays of a bay share it: each up to the bay's center, or one nogging
    /// from each array in turn.
    /// </summary>
    public enum ArrayNoggingsLimitType
    {
        LimitToCenterPoint,
        OneFromArray1OneFromArray2
    }
}
