using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

/// <summary>
/// The settings of one kind of measurement in one view of a rule, with the view and the kind of
/// measurement they belong to, which the screens' captions and visible sides depend on.
/// </summary>
public class MeasurementDetailsWrapper : ModelWrapper<MeasurementDetails>
{
    public MeasurementDetailsWrapper(MeasurementDetails model, ElementViewType viewType, MeasurementType measurementType) : base(model)
    {
        ViewType = viewType;
        MeasurementType = measurementType;
    }

    public ElementViewType ViewType { get; }

    public MeasurementType MeasurementType { get; }
}
