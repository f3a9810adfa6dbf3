/*
 * Enum-typed alternative parameter: it carries the enum type and its members alongside the
 * alternatives, and GetParameter picks the first alternative that resolves on the element. It has
 * no indexer or validity override of its own, so those come from ParamInfo.
 */
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.BimElement;
using System;
using System.Collections.Generic;
using EltaTo.Wpf.Extensions.Enums;
using EltaTo.BimCore.ExtensionMethods;

namespace EltaTo.BimCore.Models.Parameters;

/// <summary>
/// Provide alternative parameter and corresponding enum of resulting parameter
/// </summary>
public class AlternativeParamInfoEnum : ParamInfo, IAlternativeParamInfo, IEnumParamInfo
{
    public Type EnumType { get; set; }

    public List<EnumerationMember> Members { get; set; }
    public List<IParamInfo> AlternativeParams { get; set; } = [];

    public AlternativeParamInfoEnum(Type enumType)
    {
        EnumType = enumType;
    }

    public IParamInfo GetParameter(IBimElement element)
    {
        if (element == null) return null;

        return this.AlternativeParams?
            .Find(p => p.IsValidForElement(element));
    }
}
