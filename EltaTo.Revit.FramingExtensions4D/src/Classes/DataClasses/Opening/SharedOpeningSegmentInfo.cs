namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The shared edge piece a header or sill of joined openings is laid along.
    /// </summary>
    public class SharedOpeningSegmentInfo
    {
        public SharedOpeningSegmentInfo()
        {
        }

        public SharedOpeningSegmentInfo(SharedOpeningSegment sharedSegment)
        {
            SharedSegment = sharedSegment;
        }

        public SharedOpeningSegment SharedSegment { get; set; } = new SharedOpeningSegment();

        public bool IsSharedBy(string openingUid)
        {
            return SharedSegment?.SharedBetween?.Contains(openingUid) == true;
        }
    }
}
