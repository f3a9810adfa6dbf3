/*
 * Holds split options that start from the bottom with one split at spacing 2.0 and the preset
 * offset; slope, last-split distance and gap start at their defaults.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class StudSplitSettings
    {
        public ArrayFromTopBottom ArrayDirection { get; set; } = ArrayFromTopBottom.FromBottom;
        public double             Offset         { get; set; } = 1.96850394;
        public double             Spacing        { get; set; } = 2.0;
        public int                Number         { get; set; } = 1;
        public double             OffsetFromSelectedElement { get; set; }

        public bool SplitBySlope { get; set; }
        public double MinimalDistanceOfLastSplit { get; set; }
        public double Gap { get; set; }
    }
}
