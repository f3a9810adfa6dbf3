using System;
using System.Text.RegularExpressions;

using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Frame;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// Reads the member counts and side out of OpeningSillType names, as for headers
    /// ("S0Y1XL": no flat member, one on edge to the left). A custom sill has none.
    /// </summary>
    public static class OpeningSillTypeUtils
    {
        public static string GetDescription(this OpeningSillType type)
        {
            return EnumHellper.GetDescription(type);
        }

        /// <summary>
        /// A sill laid out by a custom join instead of by its type's name.
        /// </summary>
        public static bool IsCustomSill(this OpeningSillType type)
        {
            return type == OpeningSillType.CustomSillType;
        }

        public static int GetCountInYDirectionFirst(this OpeningSillType type)
        {
            var match = Regex.Match(Enum.GetName(typeof(OpeningSillType), type), "(?<Count>\\d)Y");
            return match.Success ? int.Parse(match.Groups["Count"].Value) : 0;
        }

        public static int GetCountAndSindeInXDirectionFirst(this OpeningSillType type, out FrameSide side)
        {
            return OpeningHeaderTypeUtils.GetCountAndSide(Enum.GetName(typeof(OpeningSillType), type), 0, out side);
        }
    }
}
