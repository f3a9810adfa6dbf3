using System.Collections.Generic;

namespace EltaTo.Utilities
{
    public static class StringUtils
    {
        /// <summary>
        /// The name itself when no existing name equals it, else the first free "name (n)", n
        /// counting from 1.
        /// </summary>
        public static string GetNameWithNumber(string name, List<string> existingNames)
        {
            if (existingNames == null || !existingNames.Contains(name))
                return name;

            var number = 1;
            while (existingNames.Contains($"{name} ({number})"))
                number++;
            return $"{name} ({number})";
        }

        /// <summary>
        /// A copy of the list; null for a null list.
        /// </summary>
        public static List<string> Clone(List<string> list)
        {
            return list == null ? null : new List<string>(list);
        }
    }
}
