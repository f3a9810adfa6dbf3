/*
 * Holds one FrameJoinSplitData entry per item of a connection definition and answers whether any
 * entry asks for a split, a shortening, or a nonzero lengthening. Synch resizes the list to the
 * definition's item count, so entries line up with items by index.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using EltaTo.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Split
{
    public class PlateSplitShortenSettings
    {
        public List<FrameJoinSplitData> PlateSplitData { get; set; } = new List<FrameJoinSplitData>();

        public PlateSplitShortenSettings()
        {

        }

        public void Synch(CustomConnectionBase plateBlock)
        {
            // Any exception, such as a null plateBlock or Definition, is swallowed and leaves the
            // list as it was at that moment.
            try
            {
                if (this.PlateSplitData == null)
                {
                    this.PlateSplitData = new List<FrameJoinSplitData>();
                }
                // With 5 entries and 3 items, the entries at index 3 and 4 are removed. With 1
                // entry and 3 items, the loop runs for i = 2 and 3 and adds two defaults. Entries
                // that remain keep their positions.
                var emmitters = plateBlock.Definition.Items.Count;
                if (this.PlateSplitData.Count > emmitters)
                {
                    this.PlateSplitData.RemoveRange(emmitters, this.PlateSplitData.Count - emmitters); // remove any excess data
                }
                else if (this.PlateSplitData.Count < emmitters)
                {
                    for (var i = this.PlateSplitData.Count + 1; i <= emmitters; i++)
                    {
                        this.PlateSplitData.Add(new FrameJoinSplitData());
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        public bool HasActiveSplits()
        {
            // A null list and an empty list both give false.
            return this.PlateSplitData?.Any(item => item.HasSplitAndValidStudNumber()) ?? false;
        }

        public bool HasActiveShorten()
        {
            return this.PlateSplitData?.Any(item => item.HasShortenAndValidStudNumber()) ?? false;
        }

        public bool LengthenIsZero()
        {
            // All is true on an empty list, so an empty list counts as zero lengthening, while a
            // null list gives false.
            return this.PlateSplitData?.All(item => item.LengthenDistance.IsZero()) ?? false;
        }
    }
}
