/*
 * Pairs a text note formula with general text note settings for main measurements.
 */
using EltaTo.WorkshopDrawings.TextNote;
using EltaTo.WorkshopDrawings.TextNote.TextNoteFormula;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// Settings for text notes applied to main measurements.
    /// </summary>
    public class MainTextNoteSettings
    {
        private TextNoteFormula _formula;

        public TextNoteFormula Formula
        {
            get
            {
                return _formula;
            }
            set
            {
                _formula = value;
                // Runs on every non-null assignment, so the formula's selected items are brought
                // in line with its available ones. Assigning null stores null and skips the call.
                _formula?.SynchronizeSelectedWithAvailabale();

            }
        }
        
        public TextNoteGeneralSettings TextNoteSettings { get; set; }

    }
}
