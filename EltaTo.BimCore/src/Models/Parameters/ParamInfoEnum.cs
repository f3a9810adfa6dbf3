/*
 * Plain parameter description tagged with an enum type; Members starts null.
 */
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Collections.Generic;

namespace EltaTo.BimCore.Models.Parameters;

public class ParamInfoEnum : ParamInfo, IEnumParamInfo
{
    public Type EnumType { get; set; }
    public List<EnumerationMember> Members { get; set; }
    
    public ParamInfoEnum(Type enumType) { EnumType = enumType; }
}
