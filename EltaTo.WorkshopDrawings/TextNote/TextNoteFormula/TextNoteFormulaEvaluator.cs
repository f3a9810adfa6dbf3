using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.WorkshopDrawings.TextNote.TextNoteFormula
{
    /// <summary>
    /// Reads the values a text note formula is made of from the elements a view cuts.
    /// </summary>
    public static class TextNoteFormulaEvaluator
    {
        /// <summary>
        /// The element a rule of the given category and group is read from: the first element of
        /// that category whose group (as getGroupId gives it) is the rule's; else the first element
        /// of that category; else the first element. Null when there is none.
        /// </summary>
        public static Element GetElementToEvaluate(List<Element> elements, long ruleCategoryId, int ruleGroupId, Func<Element, int> getGroupId)
        {
            var candidates = (elements ?? new List<Element>()).Where(x => x != null).ToList();
            var ofCategory = candidates.Where(x => x.Category?.Id != null && x.Category.Id.Value == ruleCategoryId).ToList();
            return ofCategory.FirstOrDefault(x => getGroupId != null && getGroupId(x) == ruleGroupId)
                   ?? ofCategory.FirstOrDefault()
                   ?? candidates.FirstOrDefault();
        }
    }
}
