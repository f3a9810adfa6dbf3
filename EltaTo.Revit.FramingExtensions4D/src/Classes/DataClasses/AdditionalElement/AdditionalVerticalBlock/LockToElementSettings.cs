using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// Where a vertical block stands: the element or frame end it is locked to, the side it is
    /// put on from a picked element, its distance from the lock, and the spacing between the
    /// blocks of a group. The tag marks blocks made in a particular way (from a model line).
    /// </summary>
    public class LockToElementSettings
    {
        public MeasureDirection LockDirectionForm { get; set; }

        public InsertDirection DirectionFromSelected { get; set; } = InsertDirection.Right;

        public double DistanceFromLock { get; set; }

        public double Offset { get; set; }

        public double Spacing { get; set; } = 1;

        public string Tag { get; set; }
    }
}
