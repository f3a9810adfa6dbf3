/*
 * Pairs a text note's text with its main settings so they can be stored together in the dimension
 * settings.
 */
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.WorkshopDrawings.TextNote;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager
{
    public class TextNoteData
    {
        public TextNoteText TextNoteText { get; set; }

        public MainTextNoteSettings MainTextNoteSettings { get; set; }

        public TextNoteData(TextNoteText textNoteText, MainTextNoteSettings mainTextNoteSettings)
        {
            TextNoteText = textNoteText;
            MainTextNoteSettings = mainTextNoteSettings;
        }
        /// <summary>
        /// Leaves both properties null.
        /// </summary>
        public TextNoteData()
        {
        }
    }
}
