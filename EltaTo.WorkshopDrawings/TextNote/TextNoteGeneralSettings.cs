using EltaTo.Common.Model;

namespace EltaTo.WorkshopDrawings.TextNote
{
    /// <summary>
    /// Settings shared by the text notes of a rule.
    /// </summary>
    public class TextNoteGeneralSettings
    {
        public DisplayModel TextNoteType { get; set; } = new DisplayModel();
    }
}
