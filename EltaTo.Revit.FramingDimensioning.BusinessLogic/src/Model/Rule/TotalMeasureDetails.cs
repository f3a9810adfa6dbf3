/*
 * Settings bag for the total dimensions: one dimension type and one text note per direction, plus
 * two switches. The four objects start as new empty instances, so they are never null unless set
 * to null, and both switches start false.
 */
using EltaTo.Common.Model;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings for the total dimensions of a whole configuration.
    /// </summary>
    public class TotalMeasureDetails
    {
        public DisplayModel VerticalDimensionType { get; set; } = new DisplayModel();

        public DisplayModel HorizontalDimensionType { get; set; } = new DisplayModel();

        public TextNoteText VerticalTextNote { get; set; } = new TextNoteText();

        public TextNoteText HorizontalTextNote { get; set; } = new TextNoteText();

        public bool MeasureElementsFromLinkedModels { get; set; }

        public bool MoveOutIntersectedDimensionText { get; set; }
    }
}
