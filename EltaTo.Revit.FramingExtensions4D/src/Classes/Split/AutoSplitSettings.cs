using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// How a plate is split into pieces no longer than the longest timber: where the first split
    /// lies from the plate's start, how long a piece may be, the shortest piece the last split may
    /// leave, and how the plate ends meeting at a split are lengthened.
    /// </summary>
    public class AutoSplitSettings
    {
        public AutoSplitSettings()
        {
        }

        /// <summary>
        /// Plates, and the pads and covers laid on them, take the longest timber of the tool
        /// settings; a pad or cover is not lengthened at its splits, as it lies on a plate that
        /// already overlaps there.
        /// </summary>
        public AutoSplitSettings(ToolSettings toolSettings, bool isPadOrCover)
        {
            MaximumPlateLength = toolSettings?.MaximumLegthOfTimber ?? 0;
            MinimalLastPieceLength = toolSettings?.MinimumLegthOfTimberSplit ?? 0;
            SplitFromEndPoint = MaximumPlateLength;
            LengthenData = new AutoSplitPlateData { LengthenEnds = isPadOrCover ? LengthenEndType.None : LengthenEndType.Both };
        }

        /// <summary>
        /// The distance of the first split from the start of the plate; 0 for a split placed at a
        /// chosen stud.
        /// </summary>
        public double SplitFromEndPoint { get; set; }

        public double MaximumPlateLength { get; set; }

        public double MinimalLastPieceLength { get; set; }

        /// <summary>
        /// The lengthening of the plate ends at a split counted from the plate's start; a split
        /// counted from the other end takes it mirrored.
        /// </summary>
        public AutoSplitPlateData LengthenData { get; set; } = new AutoSplitPlateData();

        /// <summary>
        /// Where a member of the length is split, from its start: at the first split, then one
        /// longest timber apart until the piece left is no longer than the longest timber. A split
        /// that would leave a piece shorter than the shortest last piece is moved back to leave
        /// just that piece, shortening the piece before it (5.3 with a longest timber of 2.2 and
        /// a shortest last piece of 1.0: 2.2, 2.1 and 1.0); it is dropped when it would not lie
        /// past the split before. The longest timber must be more than zero.
        /// </summary>
        public IEnumerable<double> GetSplitPositions(double length)
        {
            for (double position = SplitFromEndPoint; position < length; position += MaximumPlateLength)
            {
                if (length - position < MinimalLastPieceLength)
                {
                    if (length - MinimalLastPieceLength > position - MaximumPlateLength)
                    {
                        yield return length - MinimalLastPieceLength;
                    }

                    yield break;
                }

                yield return position;
            }
        }
    }
}
