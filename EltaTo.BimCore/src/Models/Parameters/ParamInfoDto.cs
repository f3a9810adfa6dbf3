/*
 * Flat snapshot of a parameter description that holds only plain metadata and is built through
 * CreateByParamInfo. Properties marked MatchParent are filled from the source property named in
 * the attribute. The custom-only fields AlternativeNames and IsEnum are set by hand. Equality and
 * hashing use only the primary Uid.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Enumerations;
using System.Collections.Generic;
using EltaTo.BimCore.Enums;
using EltaTo.CollectionExtensions;
using EltaTo.Utilities;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.ExtensionMethods;
using EltaTo.Utilities.Extensions;
using EltaTo.LoggingUtility;
using EltaTo.Wpf.Extensions.Enums;


namespace EltaTo.BimCore.Models.Parameters;

public class ParamInfoDto : IEquatable<ParamInfoDto?>
{
    private BuiltInParameter _biP = (BuiltInParameter)(-1);

    public ParamInfoType InternalType { get; set; }

    public bool IsEnum { get; set; }

    [MatchParent(nameof(IParamInfo.Name))]
    public string Name { get; set; }

    public List<string> AlternativeNames { get; set; }

    [MatchParent(nameof(IParamInfo.Uid))]
    public string Uid { get; set; }
    
    [MatchParent(nameof(IParamInfo.AlternativeUids))]
    public List<string> AlternativeUids { get; set; }

    [MatchParent(nameof(IParamInfo.ParamStorageType))]
    public StorageType ParamStorageType { get; set; } = StorageType.String;

    [MatchParent(nameof(IParamInfo.DisplayGroup))]
    public DisplayGroupType DisplayGroup { get; set; } = DisplayGroupType.Column;

    [MatchParent(nameof(IParamInfo.ValueType))]
    public ParameterValueType ValueType { get; set; }

    [MatchParent(nameof(IParamInfo.Source))]
    public ParameterSource Source { get; set; }

    [MatchParent(nameof(IParamInfo.BiP))]
    public BuiltInParameter BiP { get; set; }

    [MatchParent(nameof(IParamInfo.Type))]
    public ForgeTypeId Type { get; set; } = new();

    [MatchParent(nameof(IParamInfo.UT))]
    public ForgeTypeId UT { get; set; } = new();

    [MatchParent(nameof(IParamInfo.DUT))]
    public ForgeTypeId DUT { get; set; } = new();

    [MatchParent(nameof(IParamInfo.Group))]
    public string? Group { get; set; }

    [MatchParent(nameof(IParamInfo.BiPG))]
    public ForgeTypeId? BiPG { get; set; }

    [MatchParent(nameof(IParamInfo.BiPgId))]
    public string BiPgId { get; set; }

    [MatchParent(nameof(IParamInfo.IsShared))]
    public bool IsShared { get; set; }

    [MatchParent(nameof(IParamInfo.IsReadOnly))]
    public bool IsReadOnly { get; set; }

    /// <summary>
    /// Private, so instances come only from CreateByParamInfo.
    /// </summary>
    private ParamInfoDto()
    {
    }

    public static ParamInfoDto CreateByParamInfo(IParamInfo pi)
    {
        var paramInfoDto = new ParamInfoDto();

        // Only custom descriptions supply alternative names and an enum flag; for others
        // AlternativeNames stays null and IsEnum stays false.
        if (pi is IParamInfoCustom ic)
        {
            paramInfoDto.AlternativeNames = ic.AlternativeNames;
            // Counts as an enum when it is the custom enum type or its built-in parameter reports
            // itself enumerable.
            paramInfoDto.IsEnum = pi is ParamInfoCustomEnum || pi.BiP.IsEnumerable(out _);
        }

        paramInfoDto.InternalType = pi.GetParamInfoType();

        // Copies each MatchParent property from the matching member of pi, e.g. BiP from pi.BiP.
        ReflectionUtils.CopyPropertiesByMachParentAttribute(pi, paramInfoDto);

        return paramInfoDto;
    }

    /// <summary>
    /// Primary Uid first, then any alternatives; an empty alternative list adds nothing.
    /// </summary>
    public List<string> GetAllIds()
    {
        var list = new List<string> { Uid };
        if (AlternativeUids.IsNotEmpty())
        {
            list.AddRange(AlternativeUids);
        }
        return list;
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as ParamInfoDto);
    }

    /// <summary>
    /// Compares primary Uids only, unlike ParamInfo, which also matches alternative Uids. A null
    /// other matches only when this Uid is null.
    /// </summary>
    public bool Equals(ParamInfoDto? other)
    {
        return Uid == other?.Uid;
    }

    public override int GetHashCode()
    {
        return Uid.GetHashCode();
    }
}
