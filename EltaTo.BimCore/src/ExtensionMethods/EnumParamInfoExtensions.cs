using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Wpf.Extensions.Enums;

namespace EltaTo.BimCore.ExtensionMethods
{
    public static class EnumParamInfoExtensions
    {
        /// <summary>
        /// One member for each value of the parameter's EnumType, with its description; none when
        /// EnumType is not an enumeration.
        /// </summary>
        public static IEnumerable<EnumerationMember> GetRevitEnumerationMembers(this IEnumParamInfo enumParamInfo)
        {
            var enumType = enumParamInfo.EnumType;
            if (enumType == null || !enumType.IsEnum)
            {
                return Enumerable.Empty<EnumerationMember>();
            }

            return Enum.GetValues(enumType)
                .Cast<Enum>()
                .Select(v => new EnumerationMember { Value = v, Description = v.GetDescription() });
        }
    }
}
