namespace EltaTo.WorkshopDrawings.Model
{
    /// <summary>
    /// A rectangle's bounds as two pairs of planes: across its width and across its height.
    /// </summary>
    public class FourBoundingPlanes
    {
        public TwoBoundingPlanes Width { get; set; }

        public TwoBoundingPlanes Height { get; set; }
    }
}
