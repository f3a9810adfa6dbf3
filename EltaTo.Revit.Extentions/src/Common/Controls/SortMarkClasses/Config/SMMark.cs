/*
 * Describes a sort mark as an ordered list of parts. Each part ties one SMParameter to formatting
 * settings such as prefix, suffix, start number, padding and split or trim counts. After a mark is
 * loaded, FixAndRemoveNonAvailable points each part at the matching instance from the currently
 * available parameters, matching first by ID and then by display name, and drops parts with no
 * match. IsEqual compares two marks part by part.
 */
using EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    [Serializable]
    public class SMMark : List<SMMarkPart>
    {
        public SMMark() : base()
        {

        }

        public void FixAndRemoveNonAvailable(SMParameters availableParams)
        {
            // Parts to drop are collected first and removed after the loop. Removing inside the
            // index loop would shift the later parts and skip one.
            SMMark delParts = new();
            for (int i = 0; i <= this.Count - 1; i++)
            {
                var part = this[i];
                // Equals compares the composed ID, which covers source, type, storage type,
                // display type and internal name. The fallback AreEqualByDisplayName still matches
                // when the internal name changed, provided the source and both storage and display
                // types agree.
                SMParameter param = availableParams.Find(param => param.Equals(part.Parameter));
                if (param == null)
                    param = availableParams.Find(x => x.AreEqualByDisplayName(part.Parameter));
                if (param == null)
                    delParts.Add(part);
                else
                    this[i].Parameter = param;
            }
            foreach (var delPart in delParts)
                Remove(delPart);
        }

        public bool IsEqual(SMMark other)
        {
            // Order is ignored. The counts must match, and each part of other only needs an equal
            // part somewhere in this mark.
            if (other != null && Count == other.Count)
            {
                foreach (var part in other)
                {
                    if (!this.Any(x => x.IsEqual(part)))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }

    [Serializable]
    public class SMMarkPart
    {
        public SMParameter Parameter;
        public int Spaces;
        public int StartNr = 1;
        public string Prefix;
        public string Suffix;

        public bool Letters;
        public string SplitBy;
        public int TakeMember;
        public int TakeSymbols;
        public int RemoveSymbols;

        public SMMarkPart()
        {

        }

        public SMMarkPart(SMParameter parameter, int spaces, int startNr, string prefix, string suffix, bool letters, string splitBy, int takeMember, int takeSymbols, int removeSymbols)
        {
            this.Parameter = parameter;
            this.Spaces = spaces;
            this.Prefix = prefix;
            this.StartNr = startNr;
            this.Suffix = suffix;
            this.Letters = letters;
            this.SplitBy = splitBy;
            this.TakeMember = takeMember;
            this.TakeSymbols = takeSymbols;
            this.RemoveSymbols = removeSymbols;
        }

        public bool IsEqual(SMMarkPart other)
        {
            if (other != null && Parameter.IsEqual(other.Parameter) && Spaces == other.Spaces && Prefix == other.Prefix && StartNr == other.StartNr
                    && Suffix == other.Suffix && Letters == other.Letters && SplitBy == other.SplitBy && TakeMember == other.TakeMember
                    && TakeSymbols == other.TakeSymbols && RemoveSymbols == other.RemoveSymbols)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true only when the parameter has an int converter, allows letters and digits,
        /// and this part either renders letters or pads with spaces. For example, Letters false
        /// with Spaces 0 returns false.
        /// </summary>
        public bool ConversionToIntNeeded()
        {
            return Parameter.ValueToIntConverter != null && Parameter.ModifyOption == SMParameter.ParameterModificationOption.EnableLettersAndDigits && (Letters || Spaces > 0);
        }
    }
}
