namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// How the pieces of a split plate are named: one name with a running number.
    /// </summary>
    public enum SplitPlateTypes
    {
        OneWithNumber
    }
}
