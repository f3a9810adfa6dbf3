/*
 * Builds combined alternative parameters from a list of parameter descriptions and offers two
 * likeness tests between descriptions. Create flattens any alternatives in the input one level
 * deep and copies nearly all metadata from the first flattened entry. It then joins every entry's
 * inner parameter lookup into one MultiParameterProvider. Both likeness tests compare metadata,
 * and an identical Uid never counts as a match.
 */
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Services.Parameters;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.BimCore.Services.Parameters.ValueChecking;
using EltaTo.BimCore.Services.Parameters.ValueProviders;
using EltaTo.BimCore.Services.Parameters.ParameterValues;
using Autodesk.Revit.DB;

namespace EltaTo.BimCore.Models.Parameters;

public static class AlternativeParamInfoHelper
{
    public static IAlternativeParamInfo Create(List<IParamInfo> parameters)
    {
        IAlternativeParamInfo result = null;
        try
        {
            List<IParamInfo> internalParameters = new();

            // Flattening is one level deep: an input that is itself an alternative contributes its
            // own list, e.g. [A, Alt(B, C)] becomes [A, B, C].
            foreach (var p in parameters)
            {
                if (p is IAlternativeParamInfo ap)
                {
                    internalParameters.AddRange(ap.AlternativeParams);
                }
                else
                {
                    internalParameters.Add(p);
                }
            }

            var firstParam = internalParameters.FirstOrDefault();
            // The first flattened entry decides whether the result is enum-typed.
            if(firstParam is IEnumParamInfo ienum)
            {
                result = new AlternativeParamInfoEnum(ienum.EnumType);
            }
            else
            {
                result = new AlternativeParamInfo();
            }

            result.P = firstParam.P;
            result.Name = firstParam.P.Definition.Name;
            result.Source = firstParam.Source;
            result.ParamStorageType = firstParam.ParamStorageType;
            result.Type = firstParam.Type;
            result.ValueType  = firstParam.ValueType;
            result.Uid = firstParam.Uid;
            result.AlternativeParams  = internalParameters.ToList();
            result.AlternativeUids  = internalParameters.Select(x => x.Uid).ToList();
            result.BiP = firstParam.BiP;
            // Read-only if any input is read-only, checked over the inputs as given rather than
            // the flattened list.
            result.IsReadOnly = parameters.Any(p => p.IsReadOnly);
            result.ValueConverterFromApi = firstParam.ValueConverterFromApi;
            result.ValueChecker = firstParam.ValueChecker;
            result.UT = firstParam.UT;
            result.DUT = firstParam.DUT;
            result.ValueConverterToApi = firstParam.ValueConverterToApi;
            result.ParameterProvider = ParameterValueProviderFactory.Create(firstParam.P);
            result.CriteriaComparer = firstParam.CriteriaComparer;

            // The provider built from the first parameter keeps its outer wrapping, but its inner
            // lookup is replaced by one built from every flattened entry's inner provider.
            result.ParameterProvider.ParameterProvider = new MultiParameterProvider(internalParameters
                .Select(x => x.ParameterProvider.ParameterProvider)
                .ToList());

            if (result is IEnumParamInfo ie)
            {
                ie.Members = ie.GetRevitEnumerationMembers().ToList();
            }
        }
        catch
        {
            result = null;
        }
        
        return result;
    }

    public static bool IsSameButDifferentBuiltInId(this IParamInfo pI, IParamInfo other)
    {
        if(pI.Uid == other.Uid) return false;

        return
            pI.Name == other.Name &&
            pI.Source == other.Source &&
            pI.ParamStorageType == other.ParamStorageType &&
            pI.ValueType == other.ValueType &&
            pI.IsReadOnly == other.IsReadOnly;
    }

    public static bool IsSameByNameAndValueType(this IParamInfo pI, IParamInfo other)
    {
        if (pI.Uid == other.Uid) return false;

        return
            pI.Name == other.Name &&
            pI.ParamStorageType == other.ParamStorageType &&
            pI.ValueType == other.ValueType;
    }
}
