namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How a line based detail is laid on its host: along it, or turned upright.
    /// </summary>
    public enum LineBasedElementPlacementType
    {
        NotDefined,
        Vertical
    }
}
