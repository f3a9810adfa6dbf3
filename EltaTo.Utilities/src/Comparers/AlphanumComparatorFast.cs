using System.Collections.Generic;

namespace EltaTo.Utilities.Comparers
{
    /// <summary>
    /// Compares texts the way people read them: runs of digits compare by their number, so "A2"
    /// comes before "A10"; other runs compare as text.
    /// </summary>
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        private readonly bool _ignoreCase;

        public AlphanumComparatorFast(bool ignoreCase = false)
        {
            _ignoreCase = ignoreCase;
        }

        public int Compare(T x, T y)
        {
            var s1 = x?.ToString();
            var s2 = y?.ToString();
            if (s1 == null || s2 == null)
                return s1 == null ? (s2 == null ? 0 : -1) : 1;

            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                var chunk1 = NextChunk(s1, ref i1);
                var chunk2 = NextChunk(s2, ref i2);

                int result;
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    var n1 = chunk1.TrimStart('0');
                    var n2 = chunk2.TrimStart('0');
                    result = n1.Length != n2.Length ? n1.Length.CompareTo(n2.Length) : string.CompareOrdinal(n1, n2);
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, _ignoreCase ? System.StringComparison.OrdinalIgnoreCase : System.StringComparison.Ordinal);
                }

                if (result != 0)
                    return result;
            }

            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string NextChunk(string s, ref int index)
        {
            var start = index;
            var digits = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digits)
                index++;
            return s.Substring(start, index - start);
        }
    }
}
