using System;
using System.Collections.Generic;
using System.Globalization;

namespace EltaTo.Utilities.Comparers
{
    /// <summary>
    /// Orders texts the way people read them: runs of digits compare by their number, the rest
    /// compares as text in the invariant culture, so "Param 2" comes before "Param 10".
    /// </summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            string s1 = x?.ToString();
            string s2 = y?.ToString();
            if (s1 == null || s2 == null)
            {
                return string.Compare(s1, s2, StringComparison.InvariantCulture);
            }

            int i1 = 0;
            int i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = GetChunk(s1, ref i1);
                string chunk2 = GetChunk(s2, ref i2);

                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    string n1 = chunk1.TrimStart('0');
                    string n2 = chunk2.TrimStart('0');
                    result = n1.Length != n2.Length
                        ? n1.Length.CompareTo(n2.Length)
                        : string.CompareOrdinal(n1, n2);
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, CultureInfo.InvariantCulture, CompareOptions.None);
                }

                if (result != 0)
                {
                    return result;
                }
            }

            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string GetChunk(string s, ref int index)
        {
            int start = index;
            bool digit = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digit)
            {
                index++;
            }
            return s.Substring(start, index - start);
        }
    }
}
