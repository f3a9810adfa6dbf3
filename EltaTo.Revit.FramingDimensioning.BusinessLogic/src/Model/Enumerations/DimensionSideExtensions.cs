namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    /// <summary>
    /// A side set to ByElement is decided by the measured element itself.
    /// </summary>
    public static class DimensionSideExtensions
    {
        public static bool IsByMeasure(this VerticalDirection direction)
        {
            return direction == VerticalDirection.ByElement;
        }

        public static bool IsByMeasure(this HorizontalDirection direction)
        {
            return direction == HorizontalDirection.ByElement;
        }
    }
}
