// Stand-in for the maker's platform library Ac.Mui: Utils.Culture, which keeps the thread's
// original culture and puts it back.
using System.Globalization;
using System.Threading;

namespace Ac.Mui.Utils
{
    public static class Culture
    {
        private static readonly CultureInfo OriginalCulture = Thread.CurrentThread.CurrentCulture;
        private static readonly CultureInfo OriginalUICulture = Thread.CurrentThread.CurrentUICulture;

        // Kept explicit so the original culture is taken on the first call, before any change.
        static Culture()
        {
        }

        /// <summary>Puts back the culture the thread had when this class was first used.</summary>
        public static void ResetCurrentCultureToOriginal()
        {
            Thread.CurrentThread.CurrentCulture = OriginalCulture;
            Thread.CurrentThread.CurrentUICulture = OriginalUICulture;
        }

        /// <summary>Keeps the current culture but reads and writes numbers with a '.' decimal point.</summary>
        public static void SetEnglishDecimalNumberFormat()
        {
            var culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            culture.NumberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }
}
