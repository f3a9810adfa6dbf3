/*
 * Writes computed parameter values onto a placed girder element. The element is attached to the
 * insertion data first, so the value provider can compute from it. Each value is then written
 * through the parameter provider of its entry's parameter info. The method returns true once a
 * non-empty list has been applied without an exception. It returns false for a null or empty list,
 * or for any exception; in the exception case, values written before the failure stay on the
 * element.
 */
using System.Collections.Generic;
using EltaTo.BimCore.Models.Parameters;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;

public class GirderParametersSetter : IValueSetter<Element, Models.GirderInsertionData>
{
    private DocumentContainer _docH;
    private IValueProvider<Models.GirderInsertionData, List<ValueAndParamInfo>> _parametersWithValuesProvider;

    public GirderParametersSetter(DocumentContainer docH,
        IValueProvider<Models.GirderInsertionData, List<ValueAndParamInfo>> parametersWithValuesProvider)
    {
        _docH = docH;
        _parametersWithValuesProvider = parametersWithValuesProvider;
    }

    public bool SetValue(Element item, Models.GirderInsertionData insertionData)
    {
        try
        {
            insertionData.GirderInstance = item;
            var parameters = _parametersWithValuesProvider.Provide(insertionData);

            if (!CollectionUtils.IsNullOrEmptyIList(parameters))
            {
                // If P does not implement IParamInfoFilter, the cast throws. The catch then turns
                // that into false, and entries already processed keep their new values.
                parameters.ForEach(x => { ((IParamInfoFilter)x.P).ParameterProvider.SetValue(item, x.Value); });
                return true;
            }
        }
        catch
        {
        }

        return false;
    }
}
