using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.Model;
using EltaTo.CommonControls.Filtering.Implementations.RecursiveFilter.ViewModel;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// The common settings of a measure rule: the filter of the measured elements, and the filter
/// set view models the filtering section shows for it.
/// </summary>
public class CommonMeasureDetailsWrapper : ModelWrapper<CommonMeasureDetails>
{
    private FilterSetViewModel<Element, Parameter, object> _filterSetVm;
    private List<FilterSetViewModel<Element, Parameter, object>> _filters;

    public CommonMeasureDetailsWrapper(CommonMeasureDetails model) : base(model)
    {
    }

    public RecursiveFilterSetModel HostFilter
    {
        get => GetValue<RecursiveFilterSetModel>();
        set => SetValue(value);
    }

    public FilterSetViewModel<Element, Parameter, object> FilterSetVm
    {
        get => _filterSetVm;
        set => SetProperty(ref _filterSetVm, value);
    }

    public List<FilterSetViewModel<Element, Parameter, object>> Filters
    {
        get => _filters;
        set => SetProperty(ref _filters, value);
    }
}
