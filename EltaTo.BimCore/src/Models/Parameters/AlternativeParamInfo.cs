/*
 * Groups several parameter descriptions that stand in for each other. Every read, write and
 * validity check goes to the first one that resolves on the given element. List order therefore
 * sets priority: when two alternatives both resolve, the earlier one wins.
 */
using EltaTo.BimCore.Enums;
using EltaTo.BimCore.Models.BimElement;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Services.Parameters.ValueConverter;
using EltaTo.BimCore.Services.Parameters.ValueChecking;
using EltaTo.BimCore.Services.Parameters.ValueProviders;
using EltaTo.Common.Filtering.Implementations.CriteriaComparers;

namespace EltaTo.BimCore.Models.Parameters;

/// <summary>
/// Provide alternative parameter 
/// </summary>
public class AlternativeParamInfo : ParamInfo, IAlternativeParamInfo
{
    public List<IParamInfo> AlternativeParams { get; set; } = [];

    public AlternativeParamInfo() : base()
    {
    }

    /// <summary>
    /// Hides the base IBimElement indexer. When no alternative fits the element, get yields null
    /// and set does nothing.
    /// </summary>
    public new virtual object? this[IBimElement e, bool apiValue = true, bool appendUnitSymbol = true, bool useAdditionalConverter = false] 
    { 
        get => AlternativeParams.Find(p => p.IsValidForElement(e))?[e, apiValue, appendUnitSymbol, useAdditionalConverter];
        set 
        {
            var param = AlternativeParams.Find(p => p.IsValidForElement(e));
            if (param != null)
            {
                param[e, apiValue, appendUnitSymbol, useAdditionalConverter] = value;
            }
        }
    }

    public override bool IsValidForElement(IBimElement bimElement)
    {
        return AlternativeParams.Any(p => p.IsValidForElement(bimElement));
    }

    /// <summary>
    /// Returns the same alternative the indexer would use, or null for a null element.
    /// </summary>
    public IParamInfo GetParameter(IBimElement element)
    {
        if(element == null) return null;

        return this.AlternativeParams?
            .Find(p => p.IsValidForElement(element));
    }
}
