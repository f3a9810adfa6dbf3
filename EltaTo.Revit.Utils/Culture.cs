namespace EltaTo.Revit.Utils
{
    /// <summary>
    /// The thread culture of the add-ins, as the platform's localisation keeps it.
    /// </summary>
    public static class Culture
    {
        /// <summary>Puts back the culture the thread had at first.</summary>
        public static void ResetCurrentCultureToOriginal()
        {
            Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();
        }

        /// <summary>Keeps the current culture but reads and writes numbers with a '.' decimal point.</summary>
        public static void SetEnglishDecimalNumberFormat()
        {
            Ac.Mui.Utils.Culture.SetEnglishDecimalNumberFormat();
        }
    }
}
