/*
 * Supplies the sort-mark settings for structural usage. Each usage code has a short mark and a
 * longer display name, both fetched through Localization.GetString with an English fallback. The
 * constructor fills both tables once. Afterwards the Marks table can be swapped as a whole through
 * its setter, while Names only exposes the table the constructor built. Both tables are keyed by
 * the integer value of the nested Values enum, so callers index them with (int)Values.X.
 */
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    [Serializable]
    public class SMEnumStructuralUsage : SMEnum
    {
        /// <summary>
        /// The members carry explicit numbers because the tables store these integers as keys.
        /// Renumbering a member would point every stored entry at a different usage.
        /// </summary>
        public enum Values
        {
            Undefined = 0,
            Wall = 1,
            Column = 2,
            Girder = 3,
            Joist = 4,
            Purlin = 5,
            Other = 6,
            Brace = 7,
            HorizontalBracing = 8,
            KickerBracing = 9,
            Automatic = 10,
            TrussChord = 11,
            TrussWeb = 12
        }

        /// <summary>
        /// Keyed by (int)Values, this table holds the short code each usage adds to a mark. For
        /// example, Girder (3) maps to "G" unless the localized string for that key supplies
        /// another code.
        /// </summary>
        SerializableDictionary<int, string> _marks;
        SerializableDictionary<int, string> _names;

        public SMEnumStructuralUsage()
        {
            _marks = new();

            // Undefined gets a fixed mark that does not pass through Localization, so it reads the
            // same in every language.
            _marks[(int)Values.Undefined] = "NA";
            _marks[(int)Values.Wall] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Wall", "W");
            _marks[(int)Values.Column] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Column", "C");
            _marks[(int)Values.Girder] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Girder", "G");
            _marks[(int)Values.Joist] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Joist", "J");
            _marks[(int)Values.Purlin] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Purlin", "P");
            _marks[(int)Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Other", "O");
            _marks[(int)Values.Brace] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Brace", "B");
            _marks[(int)Values.HorizontalBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_HorizontalBracing", "HB");
            _marks[(int)Values.KickerBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_KickerBracing", "KB");
            _marks[(int)Values.Automatic] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Automatic", "A");
            _marks[(int)Values.TrussChord] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_TrussChord", "TC");
            _marks[(int)Values.TrussWeb] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_TrussWeb", "TW");
            _marks[(int)Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Mark_Other", "O");

            // No entry is added for Undefined, so key 0 exists in _marks but not in this table.
            _names = new();
            _names[(int)Values.Wall] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Wall", "Wall");
            _names[(int)Values.Column] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Column", "Column");
            _names[(int)Values.Girder] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Girder", "Girder");
            _names[(int)Values.Joist] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Joist", "Joist");
            _names[(int)Values.Purlin] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Purlin", "Purlin");
            _names[(int)Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Other", "Other");
            _names[(int)Values.Brace] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Brace", "Brace");
            _names[(int)Values.HorizontalBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_HorizontalBracing", "Horizontal Bracing");
            _names[(int)Values.KickerBracing] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_KickerBracing", "Kicker Bracing");
            _names[(int)Values.Automatic] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Automatic", "Automatic");
            _names[(int)Values.TrussChord] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_TrussChord", "Truss Chord");
            _names[(int)Values.TrussWeb] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_TrussWeb", "Truss Web");
            _names[(int)Values.Other] = Localization.GetString("SortMark_SMEnumStructuralUsage_Name_Other", "Other");
        }

        /// <summary>
        /// The setter lets a stored configuration replace the localized defaults. It swaps the
        /// whole table instead of merging, so any key missing from the assigned table is then
        /// missing here.
        /// </summary>
        public override SerializableDictionary<int, string> Marks
        {
            get { return _marks; }
            set { _marks = value; }
        }

        /// <summary>
        /// There is no setter, so this always returns the table instance created in the
        /// constructor.
        /// </summary>
        public override SerializableDictionary<int, string> Names
        {
            get { return _names; }
        }
    }
}
