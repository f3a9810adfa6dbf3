/*
 * Holds the data for one around-door split entry: a From/To range, a minimum height above, a split
 * type, vertical and horizontal gaps, and top-support offset and height. Each value sits in a
 * backing field.
 */
using EltaTo.SplitExtentions.Enums;

namespace EltaTo.SplitExtentions
{
    public class AroundDoorSplitSettingsItem
    {
        double _from;
        double _to;
        double _minHeightAbove;
        AroundDoorSplitType _splitType;
        double _verticalGap;
        double _horizontalGap;
        double _topSideOffsetSupport;
        double _topSupportHeight;

        /// <summary>
        /// The setters do no checks, so From is not required to be below To and values are stored
        /// exactly as given.
        /// </summary>
        public double From { get => _from; set => _from = value; }
        public double To { get => _to; set => _to = value; }
        public double MinHeightAbove { get => _minHeightAbove; set => _minHeightAbove = value; }
        /// <summary>
        /// Until it is set, SplitType is the enum's zero value.
        /// </summary>
        public AroundDoorSplitType SplitType { get => _splitType; set => _splitType = value; }
        public double VerticalGap { get => _verticalGap; set => _verticalGap = value; }
        public double HorizontalGap { get => _horizontalGap; set => _horizontalGap = value; }
        public double TopSideOffsetSupport { get => _topSideOffsetSupport; set => _topSideOffsetSupport = value; }
        public double TopSupportHeight { get => _topSupportHeight; set => _topSupportHeight = value; }

    }
}
