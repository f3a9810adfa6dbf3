/*
 * Describes one element parameter: its identity (a primary Uid plus alternative Uids), display
 * text, storage and value types, and the pluggable provider, converters, checker and comparer that
 * act on it. Reads and writes go through ParameterProvider, and the API/internal converters apply
 * only when apiValue is false. Identity is set-based: two descriptions are equal when any of their
 * Uids overlap. The Revit-backed properties Group, BiPgId and IsShared read the held Parameter and
 * fall back to a default when it is missing or the call throws.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Enumerations;
using EltaTo.BimCore.Enums;
using System.Collections.Generic;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using System;
using System.Linq;
using EltaTo.Common.ValueConverter;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Common.ValueChecking;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.BimCore.Services.Parameters.ValueChecking;
using EltaTo.BimCore.Services.Parameters.ValueProviders;
using EltaTo.ElementUtils;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.BimCore.ExtensionMethods;

namespace EltaTo.BimCore.Models.Parameters;

public class ParamInfo : IParamInfo, IParamInfoFilter, IEquatable<IParamInfo>
{
    public Parameter P { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// Display label. For Name "Width" it gives "Width" for an undefined source, "Width*" for a
    /// custom source, and "Width : " plus the source description otherwise. Only the undefined case
    /// maps a null Name to an empty string.
    /// </summary>
    public string NameSource { 
        get
        { 
            if (Source == ParameterSource.NotDefined)
            {
                return Name ?? "";
            }
            if (Source.IsCustom())
            {
                return Name + "*";
            }
            return Name + " : " + SourceName;
        } 
    }
    public string SourceName => Source.GetDescription();

    public string Uid { get; set; }

    public List<string> AlternativeUids { get; set; } = [];
    public ParameterValueType ValueType { get; set; }

    /// <summary>
    /// Defaults to String storage and the Column display group until set.
    /// </summary>
    public StorageType ParamStorageType { get; set; } = StorageType.String;

    public DisplayGroupType DisplayGroup { get; set; } = DisplayGroupType.Column;

    public ParameterSource Source { get; set; }
    public BuiltInParameter BiP { get; set; } = (BuiltInParameter)(-1);
    public ForgeTypeId? Type { get; set; } = new();
    public ForgeTypeId? UT { get; set; } = new();
    public ForgeTypeId? DUT { get; set; } = new();
    /// <summary>
    /// Outer provider the indexers use to read and write values. Its own ParameterProvider is the
    /// inner lookup that finds the Revit parameter, which IsValidForElement relies on.
    /// </summary>
    public IValueGeterAndSetter<Element, Parameter, object> ParameterProvider { get; set; } = null;
    public IValueGeterAndSetter<Element, Parameter, object> UnderlingElementParameterProvider { get; set; } = null;
    public IValueCheckForObject ValueChecker { get; set; } = new EmptyValueChecker();


    public IValueConverter<object, object> AdditionalInternalConverter { get; set; } = new EmptyValueConverter();

    public IValueConverter<object, object> ValueConverterToApi { get; set; } = new EmptyValueConverter();

    public IValueConverter<object, object> ValueConverterFromApi { get; set; } = new EmptyValueConverter();

    public ICriteriaComparer<Element, Parameter, object> CriteriaComparer { get; set; } = new EmptyCriteriaComparer<Element, Parameter>();

    /// <summary>
    /// Use IBimElement version of the method instead!
    /// </summary>
    [Obsolete("Moving to IBimElement")]
    public virtual object? this[Element e, bool apiValue = true, bool appendUnitSymbol = true, bool useAdditionalConverter = false]
    {
        get 
        {
            var v = ParameterProvider?.Provide(e);

            // With apiValue false, the raw API value is turned into the internal form, with
            // appendUnitSymbol passed to the converter.
            if (!apiValue && ValueConverterFromApi != null)
            {
                return ValueConverterFromApi.Convert(v, appendUnitSymbol); //Unit conversion happens here to use this value in the internal code
            }

            return v;
        } 
        set
        {
            // Internal values are converted to API form before being set, always passing true as
            // the converter's flag.
            if (!apiValue && ValueConverterToApi != null)
            {
                //Unit conversion happens here to set this value on host element
                ParameterProvider?.SetValue(e, ValueConverterToApi.Convert(value, true));
                return;
            }
            ParameterProvider?.SetValue(e, value);
        }
    }

    /// <summary>
    ///     Internal use only    
    /// </summary>
    public virtual object? this[IBimElement e, bool apiValue = true, bool appendUnitSymbol = true, bool useAdditionalConverter = false]
    {
        get 
        {
            var v = ParameterProvider?.Provide(e.E);

            if (!apiValue && ValueConverterFromApi != null)
            {
                return ValueConverterFromApi.Convert(v, appendUnitSymbol); //Unit conversion happens here to use this value in the internal code
            }

            return v;
        } 
        set
        {
            if (!apiValue && ValueConverterToApi != null)
            {
                //Unit conversion happens here to set this value on host element
                ParameterProvider?.SetValue(e?.E, ValueConverterToApi.Convert(value, true));
                return;
            }
            ParameterProvider?.SetValue(e?.E, value);
        }
    }

    public string? Group 
    { 
        get
        {
            // A null P or any exception from the label lookup yields "Other".
            try
            {
                if(P != null)
                    return LabelUtils.GetLabelForGroup(ParameterUtilsAc.GetParameterGroupForgeId(P.Definition));
            }
            catch
            {
            }
            
            return "Other";
        } 
    }
    public ForgeTypeId? BiPG => ParameterUtilsAc.GetParameterGroupForgeId(P.Definition);

    public string BiPgId
    {
        get
        {
            // Same fallback as Group, with an empty string as the default.
            try
            {
                if (P != null)
                    return ParameterUtilsAc.GetParameterGroupForgeId(P.Definition).ToString();
            }
            catch
            {

            }

            return "";
        }
    }

    public bool IsShared
    {
        get 
        { 
            // False when P is missing or the call throws.
            try
            {
                if (P != null)
                    return P.IsShared;
            }
            catch
            {

            }

            return false;
        }
    }

    public bool IsReadOnly { get; set; }

    public ParamInfo() { }

    public ParamInfo(string guid, string name, ParameterSource source)
        : this(guid, name)
    {
        Source = source;
    }

    public ParamInfo(string guid, string name)
    {
        Uid = guid;
        Name = name;

    }

    /// <summary>
    /// Only sets the provider. Uid stays null and AlternativeUids starts empty, so this description
    /// equals nothing until ids are assigned.
    /// </summary>
    public ParamInfo(IValueGeterAndSetter<Element, Parameter, object> parameterProvider)
    {
        ParameterProvider = parameterProvider;
    }

    public override string ToString()
    {
        return NameSource;
    }

    public override bool Equals(object? obj)
    {
        return Equals(obj as IParamInfo);
    }

    /// <summary>
    /// True when any Uid of one matches any Uid of the other, not only when the primary Uids match.
    /// </summary>
    public bool Equals(IParamInfo? other)
    {
        return SameOrAlternativeUid(other);
    }

    /// <summary>
    /// Hashes only the primary Uid; none gives 0.
    /// </summary>
    public override int GetHashCode()
    {
        return Uid?.GetHashCode() ?? 0;
    }

    public ParamInfoType GetParamInfoType()
    {
        return ParamInfoType.Internal;
    }

    public bool SameOrAlternativeUid(IParamInfo? other)
    {
        if (other == null)
            return false;
        // Null Uids on this side are skipped, so two descriptions with only null Uids are not
        // equal. For example, Uid "a" with alternative "b" equals a description whose only Uid is
        // "b".
        return GetAllUniqueIdentifiers().Any(uid => uid != null && other.GetAllUniqueIdentifiers().Any(otherUid => otherUid == uid));
    }

    public bool SameOrAlternativeUid(string otherUid)
    {
        return GetAllUniqueIdentifiers().Any(uid => otherUid == uid);
    }

    /// <summary>
    /// Primary Uid first, then the alternatives, in a new list on each call.
    /// </summary>
    public List<string> GetAllUniqueIdentifiers()
    {
        var list = new List<string> { Uid };
        list.AddRange(AlternativeUids);
        return list;
    }

    /// <summary>
    /// Valid when the inner lookup finds a Revit parameter on the element; a null element passes
    /// null to that lookup.
    /// </summary>
    public virtual bool IsValidForElement(IBimElement? bimElement)
    {
        return ParameterProvider?.ParameterProvider?.Provide(bimElement?.E) != null;
    }
}
