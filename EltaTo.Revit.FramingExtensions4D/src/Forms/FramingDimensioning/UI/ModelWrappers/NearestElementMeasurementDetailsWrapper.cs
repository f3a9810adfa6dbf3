using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// The settings of a measurement to the nearest element, with the view and the kind of
/// measurement they belong to.
/// </summary>
public class NearestElementMeasurementDetailsWrapper : ModelWrapper<NearestElementMeasurementDetails>
{
    public NearestElementMeasurementDetailsWrapper(NearestElementMeasurementDetails model, ElementViewType viewType, MeasurementType measurementType) : base(model)
    {
        ViewType = viewType;
        MeasurementType = measurementType;
    }

    public ElementViewType ViewType { get; }

    public MeasurementType MeasurementType { get; }
}
