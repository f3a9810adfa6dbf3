using System.Text.RegularExpressions;

namespace EltaTo.ElementUtils
{
    public static class RoofBeamTypeExtensions
    {
        /// <summary>
        /// The kind of beam as words: TopChord gives "Top Chord".
        /// </summary>
        public static string GetCaption(this RoofBeamType roofBeamType)
        {
            return Regex.Replace(roofBeamType.ToString(), "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}
