/*
 * Adds an enum type and its member list to the custom param info, and leaves value reading,
 * writing and equality to ParamInfoCustom.
 */
using System;
using System.Collections.Generic;
using EltaTo.Wpf.Extensions.Enums;

namespace EltaTo.BimCore.Models.Parameters
{
    public interface IEnumParamInfo
    {
        Type? EnumType { get; set; }
        List<EnumerationMember>? Members { get; set; }
    }

    public class ParamInfoCustomEnum : ParamInfoCustom, IEnumParamInfo
    {
        public Type? EnumType { get; set; }

        public List<EnumerationMember>? Members { get; set; }
    }
}
