/*
 * Carries six search strings: a text, type and condition, plus a second set with the same three
 * parts suffixed "And". All six start null, and it has no logic of its own.
 */
using EltaTo.Utilities;

namespace EltaTo.Revit.Extentions.Forms.Moddles.UniversalBrowser2
{
    public class MSearchRequestManager
    {
        public string SearchText { set; get; }
        public string SearchType { set; get; }
        public string SearchCondition { set; get; }
        public string SearchTextAnd { set; get; }
        public string SearchTypeAnd { set; get; }
        public string SearchConditionAnd { set; get; }

        public MSearchRequestManager()
        {
        }
    }
}
