namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel
{
    public static class OpeningOpeningJoinTypeUtils
    {
        /// <summary>
        /// True for the kind of a joined opening (window to window, door to window); false for
        /// Invalid, where the openings are not joined.
        /// </summary>
        public static bool IsValidOpeningJoinType(this OpeningOpeningJoinType joinType)
        {
            return joinType != OpeningOpeningJoinType.Invalid;
        }
    }
}
