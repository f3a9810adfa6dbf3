/*
 * Captures one element's value for one parameter description in a flat form: a display string plus
 * one typed slot chosen by storage or value type. Create picks the path from the description's
 * kind. Internal descriptions read the Revit parameter directly, and calculated custom ones read
 * through the description's indexer. Any other kind, a null input, or an error yields null, with
 * unexpected errors logged.
 */
using Autodesk.Revit.DB;
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.ExtensionMethods;
using EltaTo.BimCore.Models.BimElement;
using EltaTo.CollectionExtensions;
using EltaTo.LoggingUtility;
using EltaTo.Utilities.Extensions;
using System.Collections.Generic;

namespace EltaTo.BimCore.Models.Parameters;

public class ParamInfoValueDto
{
    public string ParameterUid { get; set; }
    public List<string> AlternativeUids { get; set; }
    public ParameterValueType ValueType { get; set; }
    public string Formula { get; set; }

    /// <summary>
    /// Typed slots stay zero unless the matching type is read; AsString likewise stays null.
    /// </summary>
    public double AsDouble { get; set; } = 0.0;
    public long AsElementId { get; set; } = 0;
    public int AsInt { get; set; } = 0;
    public string AsString { get; set; }

    public string AsValueString { get; set; }

    private ParamInfoValueDto() { }

    public static ParamInfoValueDto? Create(IParamInfo pi, IBimElement bimElement)
    {
        try
        {
            if (pi == null || bimElement == null) return null;
            
            switch (pi.GetParamInfoType())
            {
                case ParamInfoType.Internal:
                    return CreateByActualParameter(pi, bimElement);
                case ParamInfoType.CalculatedCustom:
                    return CreateFromCustom(pi as IParamInfoCustom, bimElement);
            }
        }
        catch(Exception ex)
        {
            Logger.WriteLine("Parameter value DTO unexpected creation error", ex);
        }
        
        return null;
    }

    private static ParamInfoValueDto? CreateByActualParameter(IParamInfo pi, IBimElement bimElement)
    {
        // Needs a backing element. The parameter comes from the description's inner lookup, and
        // this path copies no alternative Uids.
        if (bimElement?.E == null) return null;

        var parameter = pi.ParameterProvider.ParameterProvider.Provide(bimElement.E);

        if (parameter == null) return null;

        var paramInfoValue = new ParamInfoValueDto
        {
            ParameterUid = pi.Uid, 
            ValueType = pi.GetValueTypeByStorageType()
        };

        // The display string is read for every storage type, but only the typed slot matching
        // ParamStorageType is filled; any other storage type fills none.
        paramInfoValue.AsValueString = parameter.AsValueString();

        switch (pi.ParamStorageType)
        {
            case StorageType.Double:
                paramInfoValue.AsDouble = parameter.AsDouble();
                break;
            case StorageType.ElementId:
                paramInfoValue.AsElementId = parameter.AsElementId().IntOrLong();
                break;
            case StorageType.Integer:
                paramInfoValue.AsInt = parameter.AsInteger();
                break;
            case StorageType.String:
                paramInfoValue.AsString = parameter.AsString();
                break;
        }
                
        return paramInfoValue;
    }


    private static ParamInfoValueDto? CreateFromCustom(IParamInfoCustom? pic, IBimElement bimElement)
    {
        if (pic == null) return null;

        var paramInfoValue = new ParamInfoValueDto
        {
            ParameterUid = pic.Uid, 
            AlternativeUids = pic.AlternativeUids,
            ValueType = pic.ValueType
        };

        // Read in API form with the unit-symbol flag set. For the enum variant, a second read with
        // the additional converter enabled replaces the first value.
        object? value = pic[bimElement, true, true, false];

        if (pic is ParamInfoCustomEnum picEnum)
        {
            value = picEnum[bimElement, true, true, true];
        }
        
        // A null value still yields a DTO, with only identity and value type set.
        paramInfoValue.AsValueString = value?.ToString();

        if (value != null)
        {
            try
            {
                switch (pic.ValueType)
                {
                    case ParameterValueType.Boolean:
                        // Booleans may arrive as numeric text or as bool: "1" gives 1 and true
                        // gives 1. Any other type fails the bool cast.
                        if(int.TryParse(value.ToString(), out int boolInt))
                        {
                            paramInfoValue.AsInt = boolInt;
                        }
                        else
                        {
                            paramInfoValue.AsInt = ((bool)value) ? 1 : 0;
                        }
                        break;
                    case ParameterValueType.Double:
                        // These casts unbox, so they succeed only when the value is boxed as
                        // exactly that type. For example, a boxed int fails the double cast and
                        // falls into the catch.
                        paramInfoValue.AsDouble = (double)value;
                        break;
                    case ParameterValueType.EnumerationAsInt:
                    case ParameterValueType.EnumerationAsDescription:
                        paramInfoValue.AsString = value.ToString();
                        // Both slots are filled, with the text form and the int; the int cast
                        // needs a boxed int.
                        paramInfoValue.AsInt = (int)value;
                        break;
                    case ParameterValueType.Integer:
                        paramInfoValue.AsInt = (int)value;
                        break;
                    case ParameterValueType.String:
                        paramInfoValue.AsString = value.ToString();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLine("Parameter value DTO unexpected cast error", ex);
                // A failed cast drops the whole DTO rather than returning a partly filled one.
                return null;
            }
        }

        return paramInfoValue;
    }

    /// <summary>
    /// Primary Uid first, then any alternatives; only the custom path sets alternatives.
    /// </summary>
    public List<string> GetAllUniqueIdentifiers()
    {
        var list = new List<string> { ParameterUid };
        if (AlternativeUids.IsNotEmpty())
        {
            list.AddRange(AlternativeUids);
        }
        return list;
    }
}
