/*
 * Helpers used by grid sorting. Two pairs of methods convert between positive integers and letter
 * sequences, in the style of spreadsheet columns, for a lower-case and an upper-case alphabet
 * described by AlphabetInfo. Other methods test whether a string starts or ends with a given part,
 * and force '.' and ',' as the thread's decimal and group separators. The rest find the minimum of
 * an array and strip angle brackets from a file name.
 */
using System;
using System.Globalization;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls.SortGrids
{
    class MyFunc
    {
        public const double DOUBLE_MIN_VALUE = -1e18;
        public const double DOUBLE_MAX_VALUE = 1e18;

        /// <summary>
        /// Bijective base-N numbering with no zero digit; 0 gives an empty string. Example with 26
        /// letters starting at 'a': 28 → (27/26)=1 gives "a" by recursion, and 27%26=1 gives 'b',
        /// so the result is "ab".
        /// </summary>
        public static string NumberToLetterLower(int number, AlphabetInfo alphabetInfo)
        {
            if (number == 0) { return ""; }
            return NumberToLetterLower((number - 1) / alphabetInfo.NumberOfLetters, alphabetInfo) + ((char)(alphabetInfo.LettersStartingIndexLower + (number - 1) % alphabetInfo.NumberOfLetters));
        }
        /// <summary>
        /// Inverse of NumberToLetterLower: it reads from the rightmost letter, which carries weight
        /// 1, and each letter to its left is weighted by NumberOfLetters to the power j. Example:
        /// "ab" → b=2, a=1*26 → 28. Any invalid character returns 0, the same value an empty string
        /// produces.
        /// </summary>
        public static int LetterToNumberLower(string letters, AlphabetInfo alphabetInfo)
        {
            int length = letters.Length - 1;
            int result = 0;
            int j = 0;
            for (int i = length; i >= 0; i--)
            {
                if (!alphabetInfo.IsValidLowerLetter(letters[i])) { return 0; }
                if (i == length) { result += letters[i] - alphabetInfo.LettersStartingIndexLower + 1; }
                else
                {
                    j++;
                    result += Convert.ToInt32(Math.Pow(alphabetInfo.NumberOfLetters, j)) * (letters[i] - alphabetInfo.LettersStartingIndexLower + 1);
                }
            }
            return result;
        }
        /// <summary>
        /// Same scheme as NumberToLetterLower but using the upper-case starting character.
        /// </summary>
        public static string NumberToLetter(int number, AlphabetInfo alphabetInfo)
        {
            if (number == 0) { return ""; }
            return NumberToLetter((number - 1) / alphabetInfo.NumberOfLetters, alphabetInfo) + ((char)(alphabetInfo.LettersStartingIndexUpper + (number - 1) % alphabetInfo.NumberOfLetters));
        }
        /// <summary>
        /// Same scheme as LetterToNumberLower but validating and offsetting against the upper-case
        /// range.
        /// </summary>
        public static int LetterToNumber(string letters, AlphabetInfo alphabetInfo)
        {
            int length = letters.Length - 1;
            int result = 0;
            int j = 0;
            for (int i = length; i >= 0; i--)
            {
                if (!alphabetInfo.IsValidUpperLetter(letters[i])) { return 0; }
                if (i == length) { result += letters[i] - alphabetInfo.LettersStartingIndexUpper + 1; }
                else
                {
                    j++;
                    result += Convert.ToInt32(Math.Pow(alphabetInfo.NumberOfLetters, j)) * (letters[i] - alphabetInfo.LettersStartingIndexUpper + 1);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns false if either argument is null or the prefix is longer than the text; an empty
        /// prefix always matches.
        /// </summary>
        public static bool CompareByLeft(string text, string leftPart)
        {
            if (text == null | leftPart == null) { return false; }
            if (text.Length < leftPart.Length) { return false; }
            return text.Substring(0, leftPart.Length) == leftPart;
        }
        public static bool CompareByRight(string text, string rightPart)
        {
            if (text == null | rightPart == null) { return false; }
            if (text.Length < rightPart.Length) { return false; }
            return text.Substring(text.Length - rightPart.Length) == rightPart;
        }
        /// <summary>
        /// The thread keeps its culture name, but its number format is replaced by a fresh
        /// NumberFormatInfo. That object starts from culture-independent defaults, so settings
        /// beyond the six separators set here, such as currency symbols, also lose their local
        /// values.
        /// </summary>
        public static void FixDecimalSymbols()
        {
            CultureInfo ci = new CultureInfo(Thread.CurrentThread.CurrentCulture.Name);
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.CurrencyDecimalSeparator = ".";
            nfi.CurrencyGroupSeparator = ",";
            nfi.NumberDecimalSeparator = ".";
            nfi.NumberGroupSeparator = ",";
            nfi.PercentDecimalSeparator = ".";
            nfi.PercentGroupSeparator = ",";
            ci.NumberFormat = nfi;
            Thread.CurrentThread.CurrentCulture = ci;
        }
        /// <summary>
        /// An empty array returns double.MaxValue, not DOUBLE_MAX_VALUE.
        /// </summary>
        public static double GetMin(double[] DoubleCollection)
        {
            double v = double.MaxValue;
            foreach (double d in DoubleCollection)
            {
                if (d < v) { v = d; }
            }
            return v;
        }
        /// <summary>
        /// Only '&lt;' and '&gt;' are removed; other characters are left as they are.
        /// </summary>
        public static string PrepareFileName(string fileName)
        {
            return fileName.Replace("<", "").Replace(">", "");
        }

    }
}
