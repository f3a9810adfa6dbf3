using EltaTo.Common.Model;

namespace EltaTo.WorkshopDrawings.TextNote
{
    /// <summary>
    /// What a text note next to a dimension shows: the value of the chosen parameter.
    /// </summary>
    public class TextNoteText
    {
        public DisplayModel Parameter { get; set; }
    }
}
