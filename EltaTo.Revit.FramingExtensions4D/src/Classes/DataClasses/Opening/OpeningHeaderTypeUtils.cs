using System;
using System.Linq;
using System.Text.RegularExpressions;

using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Reads the member counts and sides out of OpeningHeaderType names, in the scheme of the join
    /// names: a count before its direction, the side after an X ("L1Y3XS1Y3Z": one flat member,
    /// three on edge to the S side, one flat member). A custom header has none.
    /// </summary>
    public static class OpeningHeaderTypeUtils
    {
        public static string GetDescription(Enum value)
        {
            return EnumHellper.GetDescription(value);
        }

        public static string GetDescription(this OpeningHeaderType type)
        {
            return EnumHellper.GetDescription(type);
        }

        /// <summary>
        /// Whether a header of this layout can be made of members of the given kind: a custom
        /// header always, a named layout only of header members (header or top support header).
        /// </summary>
        public static bool IsConfigurationAllowed(OpeningHeaderType type, StudType headerStudType)
        {
            return type.IsCustomHeader()
                   || headerStudType == StudType.HeaderStud
                   || headerStudType == StudType.TopSupportHeaderStud;
        }

        /// <summary>
        /// A header laid out by a custom join instead of by its type's name.
        /// </summary>
        public static bool IsCustomHeader(this OpeningHeaderType type)
        {
            return type == OpeningHeaderType.CustomHeaderType;
        }

        public static int GetCountInYDirectionFirst(this OpeningHeaderType type)
        {
            return GetCount(type, "(?<Count>\\d)Y", 0);
        }

        public static int GetCountInYDirectionSecond(this OpeningHeaderType type)
        {
            return GetCount(type, "(?<Count>\\d)Y", 1);
        }

        public static int GetCountAndSindeInXDirectionFirst(this OpeningHeaderType type, out FrameSide side)
        {
            return GetCountAndSide(Enum.GetName(typeof(OpeningHeaderType), type), 0, out side);
        }

        public static int GetCountAndSindeInXDirectionSecond(this OpeningHeaderType type, out FrameSide side)
        {
            return GetCountAndSide(Enum.GetName(typeof(OpeningHeaderType), type), 1, out side);
        }

        private static int GetCount(OpeningHeaderType type, string pattern, int index)
        {
            var match = Regex.Matches(Enum.GetName(typeof(OpeningHeaderType), type), pattern).Cast<Match>().ElementAtOrDefault(index);
            return match == null ? 0 : int.Parse(match.Groups["Count"].Value);
        }

        /// <summary>
        /// The count of the index-th "nX" group and the side written after it; 0 and Undefined
        /// where the name has no such group.
        /// </summary>
        internal static int GetCountAndSide(string name, int index, out FrameSide side)
        {
            side = FrameSide.Undefined;
            var match = Regex.Matches(name, "(?<Count>\\d)X(?<Side>\\D*)").Cast<Match>().ElementAtOrDefault(index);
            if (match == null)
            {
                return 0;
            }

            side = FrameSideUtilities.GetSide(match.Groups["Side"].Value);
            return int.Parse(match.Groups["Count"].Value);
        }
    }
}
