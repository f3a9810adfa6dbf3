namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Category of the elements a connection rule looks for. Undefined marks settings saved before
    /// the choice existed.
    /// </summary>
    public enum ConnectToCategory
    {
        Undefined,
        StructuralFraming,
        StructuralColumns,
        Walls,
        Floors,
        Roofs,
        Parts
    }
}
