/*
 * Holds one dimension-mark entry: the mark kind passed to the constructor, plus the options
 * Spaces, Letters and StartNr, where StartNr starts at 1. GetCopy duplicates the entry.
 */
using EltaTo.WorkshopDrawings.Features.TextNoteFormula;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks
{
    public class DimensionMarkMajorItem : DimensionMarkMajorItemBase
    {
        public DimensionMarkMajorItem()
        {
        }

        public DimensionMarkMajorItem(DimensionMarkMajorItemType parameter)
        {
            Parameter = parameter;
        }

        public int Spaces { get; set; }
        public bool Letters { get; set; }
        public int StartNr { get; set; } = 1;




        public DimensionMarkMajorItem GetCopy()
        {
            // MemberwiseClone makes a shallow copy. The three options declared here are value
            // types, so editing them on the copy never changes the original.
            return (DimensionMarkMajorItem)MemberwiseClone();
        }
    }
}
