namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// How far an item of a custom join is turned about its axis, in steps of 90 degrees;
    /// Undefined until it is worked out from the item's 90 and 180 degree flags.
    /// </summary>
    public enum Rotation
    {
        Undefined,
        Rotate0,
        Rotate90,
        Rotate180,
        Rotate270
    }
}
