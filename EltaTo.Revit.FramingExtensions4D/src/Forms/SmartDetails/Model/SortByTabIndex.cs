using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// Orders the records of inserted rules by the tab of their rule, the order the rules are
    /// inserted in; a record without a rule comes first.
    /// </summary>
    public class SortByTabIndex : IComparer<InsertedRulesList>
    {
        public int Compare(InsertedRulesList x, InsertedRulesList y)
        {
            return (x?.Rule?.SelectedTabIndex ?? -1).CompareTo(y?.Rule?.SelectedTabIndex ?? -1);
        }
    }
}
