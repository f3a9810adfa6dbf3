/*
 * Carries a placement strategy's result: the stud count, where the first stud sits, the gap
 * between studs, the zone length and whether the count was fixed. GeomericInfo can add the zone's
 * end points and an initial offset.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    public class CripplePlacementData
    {
        public CripplePlacementData(int neededCount, double startOffset, double spacing, double length, bool useFixedNumber)
        {
            NeededCount = neededCount;
            StartOffset = startOffset;
            Spacing = spacing;
            Length = length;
            UseFixedNumber = useFixedNumber;
        }

        public int NeededCount { get; set; }

        public double StartOffset { get; set; }

        public double Spacing { get; set; }

        public double Length { get; set; }

        public bool UseFixedNumber { get; set; }

        /// <summary>
        /// For a fixed count of zero, the centered strategies set both Spacing and StartOffset to
        /// the whole length.
        /// </summary>
        public bool IsUseFixedNumberAndZero()
        {
            return UseFixedNumber && NeededCount == 0;
        }

        public CripplePlacementAdditionalData GeomericInfo { get; set; }
    }

    public class CripplePlacementAdditionalData
    {
        public XYZ CrippleZoneStartPoint;
        public XYZ CrippleZoneEndPoint;

        public double InitialOffset;
    }
}
